/*
 * Creates a user for a fleet client through
 * UsuarioPropietarioFlotaBL.InsertarUsuarioPropietarioFlota, and is open only when the session's
 * station has the "FLOTL" module. On first load it fills the client list, whose source depends on
 * the logged-in user's role, and the list of active fleet roles. The confirm button copies the
 * form into a UsuarioPropietarioFlota tied to the selected client and the logged-in user's owner.
 * It reads the returned id as the outcome: positive is the new user id, -1 means the user already
 * exists, 0 means the insert failed. The form is cleared only on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IOTControl;

namespace IOTWebApp
{
    public partial class InsertarUsuarioPropietarioFlota : System.Web.UI.Page
    {
        /// <summary>
        /// Read from session on every request; the module list, station id, role and owner id all
        /// come from it.
        /// </summary>
        Entidades.SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];

            // Redirect with a single argument ends the response, so a station without "FLOTL" goes
            // no further.
            if (!sessionSky.ModulosEstacion.Contains("FLOTL"))
            {
                Response.Redirect("LogOut.aspx");
            }

            // Both lists are bound only on the first request; postbacks keep them and their
            // selections through view state.
            if (!Page.IsPostBack)
            {
                TraerClientesEDS(sessionSky.IdEstacion);
                TraerRolesUsuarioPropietarioFlota();
                DropDownListClienteEDS.Focus();
            }
        }

        /// <summary>
        /// Resets all inputs to empty text or to the "-1" placeholder of each list.
        /// </summary>
        private void LimpiarFormulario()
        {
            DropDownListActivo.SelectedValue        = "-1";
            DropDownListClienteEDS.SelectedValue    = "-1";
            DropDownListRolUsuario.SelectedValue    = "-1";
            TextBoxApellido.Text                    = "";
            TextBoxNombre.Text                      = "";
            TextBoxClave.Text                       = "";
            TextBoxConfirmacionClave.Text           = "";
            TextBoxDireccion.Text                   = "";
            TextBoxEmail.Text                       = "";
            TextBoxTelefono.Text                    = "";
            TextBoxUsuario.Text                     = "";
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("UsuariosPropietarioFlota.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            // Disabled while the insert runs and re-enabled after it, whatever the result.
            LinkButtonConfirmar.Enabled = false;
            try
            {
                UsuarioPropietarioFlotaBL obj = new UsuarioPropietarioFlotaBL();

                Entidades.UsuarioPropietarioFlota usuario = new Entidades.UsuarioPropietarioFlota();
                // The placeholder "-1" throws in Convert.ToBoolean and is reported by the catch
                // below; in the client list it converts to -1 and is sent as is.
                usuario.Activo              = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                usuario.Apellido            = TextBoxApellido.Text;
                usuario.Clave               = TextBoxClave.Text;
                usuario.Email               = TextBoxEmail.Text;
                usuario.Direccion           = TextBoxDireccion.Text;
                usuario.IdClienteEDS        = Convert.ToInt32(DropDownListClienteEDS.SelectedValue);
                usuario.IdPropietarioEDS    = sessionSky.UsuarioRegistrado.IdPropietarioEDS;
                // Unlike InsertarUsuario, the role code is stored exactly as selected, with no
                // mapping to a station role.
                usuario.IdRolUsuario        = DropDownListRolUsuario.SelectedValue;
                usuario.Nombre              = TextBoxNombre.Text;
                usuario.Telefono            = TextBoxTelefono.Text;
                usuario.usuario             = TextBoxUsuario.Text;

                // The returned id doubles as the outcome code checked below.
                usuario.IdUsuario = obj.InsertarUsuarioPropietarioFlota(usuario);

                if (usuario.IdUsuario > 0)
                {
                    LimpiarFormulario();
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. Identificación del registro: " + usuario.IdUsuario.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    // Negative results other than -1 set only the error style and keep the
                    // previous message text.
                    switch (usuario.IdUsuario)
                    {
                        case -1:
                            {
                                LabelMensaje.Text = "Usuario ya existe. No se adiciono registro.";
                            }
                            break;
                        case 0:
                            {
                                LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                            }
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

        /// <summary>
        /// Users with role "CLIC" get the clients shared with their owner, looked up by
        /// IdPropietarioEDS; any other role gets the clients of the given station. Either list is
        /// bound as id/name pairs sorted by name, with "Seleccionar" / "-1" first and selected.
        /// </summary>
        private void TraerClientesEDS(int idEstacion)
        {
            ClienteEDSBL objCliente = new ClienteEDSBL();
            // This empty list is replaced in both branches below.
            List<Entidades.ClienteEDS> listaCliente = new List<Entidades.ClienteEDS>();

            if (sessionSky.UsuarioRegistrado.IdRolUsuario == "CLIC")
            {
                listaCliente = objCliente.TraerClientesCompartidos(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
            }
            else
            {
                listaCliente = objCliente.TraerClientesEDS(idEstacion);
            }

            List<KeyValuePair<int, string>> miListaKeyValuePair = new List<KeyValuePair<int, string>>();
            foreach (Entidades.ClienteEDS clienteEDS in listaCliente)
            {
                int parKey = clienteEDS.IdClienteEDS;
                string parValue = clienteEDS.Nombre;

                miListaKeyValuePair.Add(new KeyValuePair<int, string>(parKey, parValue));
            }

            DropDownListClienteEDS.Items.Clear();
            DropDownListClienteEDS.DataSource = miListaKeyValuePair.OrderBy(item => item.Value);
            DropDownListClienteEDS.DataValueField = "Key";
            DropDownListClienteEDS.DataTextField = "Value";
            DropDownListClienteEDS.DataBind();
            DropDownListClienteEDS.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Seleccionar", "-1"));
            DropDownListClienteEDS.SelectedValue = "-1";
        }

        /// <summary>
        /// Binds only roles flagged active, as code/name pairs sorted by name, with "Seleccionar" /
        /// "-1" first and selected so LimpiarFormulario can return to it.
        /// </summary>
        private void TraerRolesUsuarioPropietarioFlota()
        {
            List<Entidades.RolUsuarioPropietarioFlota> listaRolUsuario = new RolUsuarioPropietarioFlotaBL().TraerRolesUsuarioPropietarioFlota();

            List<KeyValuePair<string, string>> miListaKeyValuePair = new List<KeyValuePair<string, string>>();
            foreach (Entidades.RolUsuarioPropietarioFlota rolUsuario in listaRolUsuario)
            {
                if (rolUsuario.Activo == true)
                {
                    string parKey = rolUsuario.IdRol;
                    string parValue = rolUsuario.Rol;

                    miListaKeyValuePair.Add(new KeyValuePair<string, string>(parKey, parValue));
                }
            }

            DropDownListRolUsuario.Items.Clear();
            DropDownListRolUsuario.DataSource = miListaKeyValuePair.OrderBy(item => item.Value);
            DropDownListRolUsuario.DataValueField = "Key";
            DropDownListRolUsuario.DataTextField = "Value";
            DropDownListRolUsuario.DataBind();
            DropDownListRolUsuario.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Seleccionar", "-1"));
            DropDownListRolUsuario.SelectedValue = "-1";
        }
    }
}
