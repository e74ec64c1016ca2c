/*
 * Registers a terminal for the station in the session. It reads the text boxes and yes/no
 * dropdowns into a Terminal, calls TerminalBL.InsertarTerminal with the logged-in user's id and
 * turns the integer result into a success or error message.
 */
using Entidades;
using IOTControl;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class InsertarTerminal : System.Web.UI.Page
    {
        /// <summary>
        /// Read again from Session on every request; the station id and user id come from here.
        /// </summary>
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            if (!Page.IsPostBack)
            {
                this.TextBoxNumeroTerminalLocal.Focus();
            }
        }

        private void LimpiarFormulario()
        {
            this.TextBoxNumeroTerminalLocal.Text = "";
            this.TextBoxImei.Text = "";
            this.TextBoxTipo.Text = "";
            this.DropDownListImprimir.SelectedValue = "-1";
            this.DropDownListActivo.SelectedValue = "-1";
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MapeoTerminales.aspx");
        }

        /// <summary>
        /// The button is disabled during processing and re-enabled after the try/catch on every
        /// path.
        /// </summary>
        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            this.LinkButtonConfirmar.Enabled = false;

            try
            {
                TerminalBL terminalBL = new TerminalBL();
                Terminal terminal = new Terminal();
                // Each yes/no dropdown value must be "True" or "False". Any other value throws a
                // FormatException, which is caught below and shown.
                terminal.Activo = Convert.ToBoolean(this.DropDownListActivo.SelectedValue);
                terminal.lectorBanda = Convert.ToBoolean(this.DropDownListLectorBanda.SelectedValue);
                terminal.idEstacion = sessionSky.IdEstacion;
                terminal.imei = this.TextBoxImei.Text;
                terminal.imprimir = Convert.ToBoolean(this.DropDownListImprimir.SelectedValue);
                // Non-numeric or empty text throws a FormatException, which is caught and reported
                // in the label.
                terminal.numeroTerminalLocal = Convert.ToInt32(this.TextBoxNumeroTerminalLocal.Text);
                terminal.tipo = this.TextBoxTipo.Text;
                int resultado = terminalBL.InsertarTerminal(terminal, sessionSky.UsuarioRegistrado.IdUsuario);

                // The form is cleared only on success, so after a rejected insert the user can
                // correct the entered values.
                if (resultado > 0)
                {
                    LimpiarFormulario();
                    this.LabelMensaje.CssClass = "alert alert-success";
                    // The success message shows the IMEI that was entered, not the returned
                    // number.
                    this.LabelMensaje.Text = "Actividad ejecutada exitosamente. Identificación del registro: " + terminal.imei;
                }
                else
                {
                    this.LabelMensaje.CssClass = "alert alert-danger";
                    // The error codes map as 0 = generic failure, -1 = duplicate local number and
                    // -2 = duplicate IMEI. Any other non-positive value keeps the error style with
                    // the previous label text.
                    switch (resultado)
                    {
                        case 0:
                            this.LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                            break;
                        case -1:
                            this.LabelMensaje.Text = "Numero local ya existe. No se adiciono registro.";
                            break;
                        case -2:
                            this.LabelMensaje.Text = "Imei ya existe. No se adiciono registro.";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                this.LabelMensaje.CssClass = "alert alert-danger";
                this.LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }

            this.LinkButtonConfirmar.Enabled = true;
            this.LinkButtonConfirmar.Focus();
        }
    }
}
