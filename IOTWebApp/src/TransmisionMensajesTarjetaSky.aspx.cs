/*
 * Sends command messages to a dispenser card at the station. The user picks a dispenser, picks a
 * message type code and confirms, and the result of the business-layer call is written to a label.
 * Only codes 0, 2, 6 and 9 trigger a call. Code 9 first shows a panel where the work mode and
 * emulation mode are chosen. The station id is read from the session object on every request and
 * kept in a field for the send methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class TransmisionMensajesTarjetaSky : System.Web.UI.Page
    {
        SessionSky sessionSky;
        /// <summary>
        /// Set in Page_Load on each request, before any event handler reads it.
        /// </summary>
        int idEstacion;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            idEstacion = sessionSky.IdEstacion;
            if (!this.Page.IsPostBack)
            {
                // Dispensers are bound only on the first request; after that, view state keeps
                // them.
                TraerDispensadores(idEstacion);
            }
        }
        private void TraerDispensadores(int idEstacion)
        {
            List<Dispensador> lstDispensadores = new DispensadorBL().TraerDispensadores(idEstacion);
            List<KeyValuePair<string, string>> lstResultado = new List<KeyValuePair<string, string>>();
            foreach (Dispensador item in lstDispensadores)
            {
                // The dispenser id is the value sent to the business layer as the card. The label
                // puts the local dispenser number in front, so number 3 with id X shows as "3 -
                // X".
                string clave = item.idDispensador;
                string valor = item.numeroDispensadorLocal + " - " + item.idDispensador;
                lstResultado.Add(new KeyValuePair<string, string>(clave, valor));
            }
            DropDownListTarjetaSky.Items.Clear();
            // Sorted by label text, compared as strings.
            DropDownListTarjetaSky.DataSource = lstResultado.OrderBy(item => item.Value);
            DropDownListTarjetaSky.DataValueField = "Key";
            DropDownListTarjetaSky.DataTextField = "Value";
            DropDownListTarjetaSky.DataBind();
            // Inserted after binding so that it stays first and is the default selection.
            DropDownListTarjetaSky.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListTarjetaSky.SelectedValue = "-1";
        }

        protected void DropDownListTipoMensaje_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every change of message type hides the mode panel and clears the previous result
            // before deciding what to show.
            PanelSeleccionaModoTrabajo.Visible = false;
            LabelMensaje.Text = "";
            string opcion = DropDownListTipoMensaje.SelectedValue;
            switch (opcion)
            {
                case "0":
                    break;
                case "1":
                    break;
                case "2":
                    break;
                case "3":
                    break;
                case "4":
                    break;
                case "5":
                    break;
                case "6":
                    break;
                case "7":
                    break;
                case "8":
                    break;
                case "9":
                    // Only code 9 needs extra input. Its two lists are reset to their -1
                    // placeholder so that an earlier choice is not reused.
                    PanelSeleccionaModoTrabajo.Visible = true;
                    DropDownListModoTrabajo.SelectedValue = "-1";
                    DropDownListModoEmulacion.SelectedValue = "-1";
                    break;
                case "A":
                    break;
            }
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            // Cancelling only hides the panel and clears the result; the selected dispenser and
            // message type stay as they were.
            PanelSeleccionaModoTrabajo.Visible = false;
            LabelMensaje.Text = "";
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            string opcion = DropDownListTipoMensaje.SelectedValue;
            // Codes with an empty case, and any code not listed, send nothing and leave the label
            // unchanged.
            switch (opcion)
            {
                case "0":
                    SolicitudEstadoActual();
                    break;
                case "1":
                    break;
                case "2":
                    SolicitudConfiguracion();
                    break;
                case "3":
                    break;
                case "4":
                    break;
                case "5":
                    break;
                case "6":
                    SolicitudTotales();
                    break;
                case "7":
                    break;
                case "8":
                    break;
                case "9":
                    SeleccionarModoTrabajo();
                    break;
                case "A":
                    break;
            }
        }
        private void SeleccionarModoTrabajo()
        {
            string tarjeta = DropDownListTarjetaSky.SelectedValue;
            // Both mode values come from drop-downs and are converted to int. The string returned
            // by the business layer is shown as it is.
            int modoTrabajo = Convert.ToInt32(DropDownListModoTrabajo.SelectedValue);
            int modoEmulacion = Convert.ToInt32(DropDownListModoEmulacion.SelectedValue);
            string resultado = new DispensadorBL().SeleccionarModoTrabajo(idEstacion, tarjeta, modoTrabajo, modoEmulacion);
            LabelMensaje.Text = resultado;
        }
        private void SolicitudEstadoActual()
        {
            string tarjeta = DropDownListTarjetaSky.SelectedValue;
            // The integer status is displayed as its number.
            int resultado = new DispensadorBL().TraerEstadoActual(idEstacion, tarjeta);
            LabelMensaje.Text = resultado.ToString();
        }
        private void SolicitudConfiguracion()
        {
            string tarjeta = DropDownListTarjetaSky.SelectedValue;
            // Only the card id is passed, without the station, and the label shows True or False.
            bool resultado = new DispensadorBL().solicitarConfiguracion(tarjeta);
            LabelMensaje.Text = resultado.ToString();
        }
        private void SolicitudTotales()
        {
            string tarjeta = DropDownListTarjetaSky.SelectedValue;
            // As with the configuration request, only the card id is sent, and the boolean result
            // is shown as True or False.
            bool resultado = new DispensadorBL().SolicitarTotales(tarjeta);
            LabelMensaje.Text = resultado.ToString();
        }
    }
}
