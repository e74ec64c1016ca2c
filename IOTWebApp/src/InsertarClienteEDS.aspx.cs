/*
 * Registers a new customer of the station owner for the FLOTL module. The confirm handler copies
 * six text fields and the active flag into a ClienteEDS and pairs it with a LogOperacion holding
 * the session's station and user. It passes both to ClienteEDSBL.InsertarClienteEDS. The returned
 * number becomes the customer's id and also selects the message: a positive value means the
 * customer was created, while -1, -2 and 0 each name a failure.
 */
using System;

namespace IOTWebApp
{
    public partial class InsertarClienteEDS : System.Web.UI.Page
    {
        private Entidades.SessionSky sessionSky;
        #region Init
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];
            if (!sessionSky.ModulosEstacion.Contains("FLOTL"))
            {
                Response.Redirect("LogOut.aspx");
            }
            // Only the first request sets focus on the name field. Postbacks keep the form's
            // values through view state.
            if (!Page.IsPostBack)
            {
                TextBoxNombre.Focus();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// This runs only after a successful insert. Setting SelectedValue to "-1" requires that
        /// value to be one of DropDownListActivo's items, or a DropDownList throws.
        /// </summary>
        private void LimpiarFormulario()
        {
            DropDownListActivo.SelectedValue = "-1";
            TextBoxContacto.Text = "";
            TextBoxDireccion.Text = "";
            TextBoxEmail.Text = "";
            TextBoxNit.Text = "";
            TextBoxNombre.Text = "";
            TextBoxTelefono.Text = "";
        }
        #endregion

        #region Events
        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("ClientesEDS.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;
            try
            {
                IOTControl.ClienteEDSBL objeto = new IOTControl.ClienteEDSBL();
                Entidades.ClienteEDS clienteEDS = new Entidades.ClienteEDS();
                // "-1" is not valid boolean text, so leaving Activo unselected ends in the catch
                // block's message before any insert.
                clienteEDS.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                clienteEDS.Contacto = TextBoxContacto.Text;
                clienteEDS.Direccion = TextBoxDireccion.Text;
                clienteEDS.Email = TextBoxEmail.Text;
                clienteEDS.IdPropietarioEDS = sessionSky.UsuarioRegistrado.IdPropietarioEDS;
                clienteEDS.NIT = TextBoxNit.Text;
                clienteEDS.Nombre = TextBoxNombre.Text;
                clienteEDS.Telefono = TextBoxTelefono.Text;
                // The log entry records who acted and at which station, apart from the owner id
                // set on the customer above.
                Entidades.LogOperacion logOperacion = new Entidades.LogOperacion();
                logOperacion.IdEstacion = sessionSky.IdEstacion;
                logOperacion.IdUsuario = sessionSky.UsuarioRegistrado.IdUsuario;
                clienteEDS.IdClienteEDS = objeto.InsertarClienteEDS(clienteEDS, logOperacion);
                // For example, 58 clears the form and reports id 58. A value of -1 rejects a
                // repeated name, -2 a repeated NIT, and 0 is a general failure. Other negative
                // values keep the label's earlier text under the red style.
                if (clienteEDS.IdClienteEDS > 0)
                {
                    LimpiarFormulario();
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = $"Actividad ejecutada exitosamente. Identificación del registro: {clienteEDS.IdClienteEDS.ToString()}";
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    switch (clienteEDS.IdClienteEDS)
                    {
                        case -1:
                            LabelMensaje.Text = "Nombre ya existe. No se adiciono registro.";
                            break;
                        case -2:
                            LabelMensaje.Text = "Nit ya existe. No se adiciono registro.";
                            break;
                        case 0:
                            LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = $"Ocurrió el siguiente error: {ex.Message.ToString()}";
            }
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }
        #endregion
    }
}
