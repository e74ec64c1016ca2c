/*
 * Shows one terminal's settings in an edit form and saves them through TerminalBL. On the first
 * request only, Page_Load reads SessionSky from session and loads the terminal whose IdTerminal it
 * holds. The confirm handler rebuilds a Terminal from the controls and session values and calls
 * ActualizarTerminal with the logged-in user's id. It then reports the numeric result in
 * LabelMensaje.
 */
using Entidades;
using System;

namespace IOTWebApp
{
    public partial class ActualizarTerminal : System.Web.UI.Page
    {
        IOTControl.TerminalBL terminalBL = new IOTControl.TerminalBL();
        SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!Page.IsPostBack)
            {
                // IdTerminal is a string, so the "no terminal chosen" mark is the text "-1". In
                // that case the form keeps its markup defaults.
                if (!sessionSky.IdTerminal.Equals("-1"))
                {
                    Terminal terminal = terminalBL.TraerTerminal(sessionSky.IdTerminal);

                    // These three drop-downs are set from bool.ToString(), so their item values
                    // must be "True" and "False".
                    DropDownListActivo.SelectedValue = terminal.Activo.ToString();
                    DropDownListLectorBanda.SelectedValue = terminal.lectorBanda.ToString();
                    DropDownListImprimir.SelectedValue = terminal.imprimir.ToString();
                    TextBoxImei.Text = terminal.imei;
                    TextBoxNumeroTerminalLocal.Text = terminal.numeroTerminalLocal.ToString();
                    TextBoxTipo.Text = terminal.tipo;

                    TextBoxNumeroTerminalLocal.Focus();
                }
            }
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MapeoTerminales.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;

            try
            {
                Terminal terminal = new Terminal();

                terminal.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                terminal.lectorBanda = Convert.ToBoolean(DropDownListLectorBanda.SelectedValue);
                terminal.idEstacion = sessionSky.IdEstacion;
                // The IMEI sent is the session's IdTerminal, so whatever is typed into TextBoxImei
                // is not what gets saved.
                terminal.imei = sessionSky.IdTerminal;
                terminal.imprimir = Convert.ToBoolean(DropDownListImprimir.SelectedValue);
                terminal.numeroTerminalLocal = Convert.ToInt32(TextBoxNumeroTerminalLocal.Text);
                terminal.tipo = TextBoxTipo.Text;


                // The logged-in user's id is passed along with the terminal.
                Int32 result = terminalBL.ActualizarTerminal(terminal, sessionSky.UsuarioRegistrado.IdUsuario);

                if (result > 0)
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. Identificación del registro: " + terminal.imei;
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    // 0 means the update failed, -1 means the local number is taken and -2 means
                    // the IMEI is taken. Any other value at or below 0 keeps the red style and
                    // leaves the label text unchanged.
                    switch (result)
                    {
                        case 0:
                            LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                            break;
                        case -1:
                            LabelMensaje.Text = "Numero local ya existe. No se adiciono registro.";
                            break;
                        case -2:
                            LabelMensaje.Text = "Imei ya existe. No se adiciono registro.";
                            break;
                        default:
                            break;
                    }

                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }


            // This runs on every path, including after an exception, so the button is usable
            // again.
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }
    }
}
