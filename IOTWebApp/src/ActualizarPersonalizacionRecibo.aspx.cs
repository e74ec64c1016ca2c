/*
 * Lets the user view and change the receipt header and footer messages for the station stored in
 * session. On first load, Page_Load reads the saved parameters and writes one of two fixed texts
 * into the status label: one means the defaults are in use, the other means custom messages exist.
 * The confirm handler compares that label text to decide whether to insert a new parameters record
 * or update the existing one. After a successful insert it switches the label, so later
 * confirmations update instead. Page_Load expects Session["SessionSky"] to hold a SessionSky
 * before any handler uses its IdEstacion.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IOTControl;
using Entidades;

namespace IOTWebApp
{
    public partial class ActualizarPersonalizacionRecibo : System.Web.UI.Page
    {
        /// <summary>
        /// Set from session at the start of every request, so the event handlers that run after
        /// Page_Load see the current session object.
        /// </summary>
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // Runs only on the first GET. On postbacks the text boxes keep the posted values, and
            // the status label keeps its text through view state, which is what the confirm
            // handler later compares.
            if (!this.Page.IsPostBack)
            {
                ParametrosReciboBL parametrosReciboBL = new ParametrosReciboBL();
                ParametrosRecibo parametrosRecibo = parametrosReciboBL.TraerParametrosRecibo(sessionSky.IdEstacion);
                // Only when both messages are empty is the record treated as default. If the
                // header is "" and the footer is "Gracias", the else branch runs and both are
                // shown as custom.
                if (parametrosRecibo.Encabezado == "" && parametrosRecibo.PieDePagina == "")
                {
                    // This exact string is compared in LinkButtonConfirmar_Click to choose insert
                    // over update, so any change in wording must be made in both places.
                    LabelMensajeEstadoPersonalizacionRecibo.Text = "Los recibos actualmente cuentan con el mensaje predeterminado de encabezado y pie de página. Diligencie el formulario para actualizar los mensajes.";
                    TextBoxEncabezado.Text = "";
                    TextBoxPieDePagina.Text = "";
                }
                else
                {
                    LabelMensajeEstadoPersonalizacionRecibo.Text = "Los recibos cuentan con los siguientes mensajes personalizados de encabezado y pie de página. Diligencie el formulario para actualizar los mensajes.";
                    TextBoxEncabezado.Text = parametrosRecibo.Encabezado;
                    TextBoxPieDePagina.Text = parametrosRecibo.PieDePagina;
                }
                TextBoxEncabezado.Focus();
            }
        }

        /// <summary>
        /// Clears only the two text boxes. The status label is left alone, so the next confirmation
        /// still chooses insert or update as before.
        /// </summary>
        private void LimpiarFormulario()
        {
            TextBoxEncabezado.Text = "";
            TextBoxPieDePagina.Text = "";
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            LimpiarFormulario();
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {            
            // The button is disabled while the request is processed. The catch below handles any
            // exception, so the button is enabled again at the end in every completed run.
            LinkButtonConfirmar.Enabled = false;
            try
            {
                ParametrosReciboBL bl = new ParametrosReciboBL();
                ParametrosRecibo reciboGestionar = new ParametrosRecibo();
                reciboGestionar.IdEstacion = sessionSky.IdEstacion;
                reciboGestionar.Encabezado = TextBoxEncabezado.Text;
                reciboGestionar.PieDePagina = TextBoxPieDePagina.Text;

                // A label still holding the default text means no record exists yet, so the values
                // are inserted. Any other label text leads to an update.
                if (LabelMensajeEstadoPersonalizacionRecibo.Text == "Los recibos actualmente cuentan con el mensaje predeterminado de encabezado y pie de página. Diligencie el formulario para actualizar los mensajes.")
                {
                    int valor = bl.InsertarParametrosRecibo(reciboGestionar);
                    // A positive return means success, -1 is reported as an existing record and 0
                    // as a failure. Any other negative value sets the danger style but leaves the
                    // previous message text.
                    if (valor > 0)
                    {
                        LabelMensaje.CssClass = "alert alert-success";
                        LabelMensaje.Text = "Actividad ejecutada exitosamente.";
                        // The page now reflects a stored record, so the next confirmation goes
                        // through ActualizarParametrosRecibo instead of inserting again.
                        LabelMensajeEstadoPersonalizacionRecibo.Text = "Los recibos cuentan con los siguientes mensajes personalizados de encabezado y pie de página. Diligencie el formulario para actualizar los mensajes.";
                    }
                    else
                    {
                        LabelMensaje.CssClass = "alert alert-danger";
                        if (valor == -1)
                        {
                            LabelMensaje.Text = "Parámetros recibo ya existen. No se actualizo registro.";
                        }
                        else
                        {
                            if (valor == 0)
                            {
                                LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se actualizo registro.";
                            }
                        }
                    }
                }
                else
                {
                    // Same return-code handling as the insert path.
                    int valor = bl.ActualizarParametrosRecibo(reciboGestionar);
                    if (valor > 0)
                    {
                        LabelMensaje.CssClass = "alert alert-success";
                        LabelMensaje.Text = "Actividad ejecutada exitosamente.";
                    }
                    else
                    {
                        LabelMensaje.CssClass = "alert alert-danger";
                        if (valor == -1)
                        {
                            LabelMensaje.Text = "Parámetros recibo ya existen. No se actualizo registro.";
                        }
                        else
                        {
                            if (valor == 0)
                            {
                                LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se actualizo registro.";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is shown to the user instead of the error propagating to
                // the page.
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }

            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }
    }
}
