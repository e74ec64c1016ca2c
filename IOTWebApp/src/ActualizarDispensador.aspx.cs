/*
 * Edits one dispenser of the current station. On the first request it fills the island list for
 * the session's station, loads the dispenser named by the session's dispenser id and copies its
 * fields into the form. On confirm it builds a dispenser from the form, taking its id and station
 * from the session. It sends that dispenser to the business layer, whose integer result selects a
 * success message or one of three error messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IOTControl;
using Entidades;

namespace IOTWebApp
{
    public partial class ActualizarDispensador : System.Web.UI.Page
    {
        private DispensadorBL dispensadorBL = new DispensadorBL();
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Kept in a field because the confirm handler, which runs after Page_Load in the same
            // postback, needs the dispenser and station ids.
            sessionSky = (SessionSky)Session["SessionSky"];
          
            if (!this.Page.IsPostBack)
            {
                // The form is filled only on the first request, and only when the session's
                // dispenser id is not empty. Postbacks keep what the user typed.
                if (!sessionSky.IdDispensador.Equals(""))
                {
                    // Islands must be bound before DropDownListIsla.SelectedValue is set below,
                    // because the list rejects a value that is not one of its items.
                    TraerIslas(sessionSky.IdEstacion);

                    Dispensador d = dispensadorBL.TraerDispensador(sessionSky.IdDispensador);

                    CheckBoxPPUx10.Checked = d.PPUx10;
                    // bool.ToString gives True or False, the text that Convert.ToBoolean turns
                    // back into a bool on confirm.
                    DropDownListActivo.SelectedValue = d.activo.ToString();
                    DropDownListIsla.SelectedValue = d.idIsla.ToString();
                    TextBoxIdDispensador.Text = d.idDispensador.ToString();
                    TextBoxMarca.Text = d.marca;
                    TextBoxModelo.Text = d.modelo;
                    TextBoxNumeroDispensadorLocal.Text = d.numeroDispensadorLocal.ToString();
                    TextBoxProximoServicio.Text = d.ProximoServicio.ToString();
                    TextBoxIdDispensador.Focus();
                }
            }
        }

        #region "Eventos"

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MapeoDispensadores.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;

            try
            {
                Dispensador dispensador = new Dispensador();
                dispensador.activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                // The dispenser id is taken from the session, so what is sent is
                // the dispenser chosen before opening the form.
                dispensador.idDispensador = sessionSky.IdDispensador;
                dispensador.idEstacion = sessionSky.IdEstacion;
                // Conversions like this one throw on bad input, for example letters in the local
                // number. The catch block then shows the error instead of calling the update.
                dispensador.idIsla = Convert.ToInt32(DropDownListIsla.SelectedValue);
                dispensador.marca = TextBoxMarca.Text;
                dispensador.modelo = TextBoxModelo.Text;
                dispensador.numeroDispensadorLocal = Convert.ToInt32(TextBoxNumeroDispensadorLocal.Text);
                dispensador.PPUx10 = CheckBoxPPUx10.Checked;
                dispensador.ProximoServicio = Convert.ToDecimal(TextBoxProximoServicio.Text);

                // A positive result means the dispenser was updated. 0 is a general failure, -1 a
                // repeated dispenser id and -2 a repeated local dispenser number.
                int x = dispensadorBL.ActualizarDispensador(dispensador);

                if (x > 0)
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. ID: " + dispensador.idDispensador.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    switch (x)
                    {
                        case 0:
                            LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                            break;
                        case -1:
                            LabelMensaje.Text = "IdDispensador ya existe. No se adiciono registro.";
                            break;
                        case -2:
                            LabelMensaje.Text = "No. Dispensador ya existe. No se adiciono registro.";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }

        #endregion

        #region "Metodos"

        /// <summary>
        /// Lists the islands of one station by local number, keyed by island id. Sorting uses the
        /// int number, so islands 10 and 2 show as 2 then 10. A Seleccionar entry with value -1 is
        /// put first and selected.
        /// </summary>
        private void TraerIslas(int idEstacion)
        {
            List<Isla> islas = new IslaBL().TraerIslas(idEstacion);
            List<KeyValuePair<int, int>> lista = new List<KeyValuePair<int, int>>();

            foreach (var item in islas)
            {
                int clave = item.idIsla;
                int valor = item.numeroLocal;
                lista.Add(new KeyValuePair<int, int>(clave, valor));
            }

            DropDownListIsla.Items.Clear();
            DropDownListIsla.DataSource = lista.OrderBy(item => item.Value);
            DropDownListIsla.DataValueField = "Key";
            DropDownListIsla.DataTextField = "Value";
            DropDownListIsla.DataBind();
            DropDownListIsla.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListIsla.SelectedValue = "-1";
        }

        #endregion
    }
}
