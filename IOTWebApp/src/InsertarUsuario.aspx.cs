/*
 * Creates a user through UsuarioBL.InsertarUsuario, under the logged-in user's owner and the
 * session's station. Page_Load fills the role list once from the station's roles. The confirm
 * button copies the form into a Usuario, maps the chosen role, and reads the returned id as the
 * outcome: a positive value is the new user id, -1 means the user already exists, and 0 means the
 * insert failed. The form is cleared only on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IOTControl;

namespace IOTWebApp
{
    public partial class InsertarUsuario : System.Web.UI.Page
    {
        /// <summary>
        /// Read from session on every request; the station id and the logged-in user's owner id
        /// both come from it.
        /// </summary>
        Entidades.SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];

            // Roles are bound only on the first request; postbacks keep the list and selection
            // through view state.
            if (!Page.IsPostBack)
            {
                TraerRolesUsuario(sessionSky.IdEstacion);
                TextBoxNombre.Focus();
            }
        }

        /// <summary>
        /// Resets every input, including both password boxes; "-1" is the placeholder value of each
        /// list.
        /// </summary>
        private void LimpiarFormulario()
        {
            DropDownListActivo.SelectedValue = "-1";
            DropDownListRolUsuario.SelectedValue = "-1";
            TextBoxApellido.Text = "";
            TextBoxNombre.Text = "";
            TextBoxClave.Text = "";
            TextBoxConfirmacionClave.Text = "";
            TextBoxDireccion.Text = "";
            TextBoxEmail.Text = "";
            TextBoxTelefono.Text = "";
            TextBoxUsuario.Text = "";
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("Usuarios.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;
            try
            {
                UsuarioBL obj = new UsuarioBL();

                Entidades.Usuario usuario = new Entidades.Usuario();
                // "True"/"False" parse; the placeholder "-1" throws and is reported by the catch
                // below.
                usuario.Activo                  = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                usuario.Apellido                = TextBoxApellido.Text;
                usuario.Clave                   = TextBoxClave.Text;
                usuario.Direccion               = TextBoxDireccion.Text;
                usuario.Email                   = TextBoxEmail.Text;
                usuario.IdPropietarioEDS        = sessionSky.UsuarioRegistrado.IdPropietarioEDS;
                // Placeholder before the insert; replaced by the id UsuarioBL returns.
                usuario.IdUsuario               = -1;
                usuario.Nombre                  = TextBoxNombre.Text;
                usuario.Telefono                = TextBoxTelefono.Text;
                usuario.usuario                 = TextBoxUsuario.Text;

                // Role values "ADMI", "CLIC" and "PROP" are stored directly as the user's role
                // code; any other value is read as a numeric station role under the fixed code
                // "PERS". For example, "12" gives IdRolUsuario "PERS" and IdRolEstacion 12, while
                // a non-numeric value throws in Convert.ToInt32.
                if (DropDownListRolUsuario.SelectedValue.Equals("ADMI") || DropDownListRolUsuario.SelectedValue.Equals("CLIC") || DropDownListRolUsuario.SelectedValue.Equals("PROP"))
                {
                    usuario.IdRolUsuario = DropDownListRolUsuario.SelectedValue;
                }
                else
                {
                    usuario.IdRolUsuario = "PERS";
                    usuario.IdRolEstacion = Convert.ToInt32(DropDownListRolUsuario.SelectedValue);
                }

                // The station id is passed alongside the user, and the result is both the new id
                // and the outcome code.
                usuario.IdUsuario = obj.InsertarUsuario(usuario, sessionSky.IdEstacion);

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
        /// Binds the station's roles as code/name pairs sorted by name, with "Seleccionar" / "-1"
        /// first and selected; entries whose code is "PERS" are skipped, so that code is never
        /// offered and is set only by the confirm handler's mapping.
        /// </summary>
        private void TraerRolesUsuario(int idEstacion)
        {
            List<Entidades.RolUsuario> listaRolUsuario = new RolUsuarioBL().TraerRolesUsuario(idEstacion);

            List<KeyValuePair<string, string>> miListaKeyValuePair = new List<KeyValuePair<string, string>>();
            foreach (Entidades.RolUsuario rolUsuario in listaRolUsuario)
            {
                if (rolUsuario.IdRolUsuario != "PERS")
                {
                    string parKey = rolUsuario.IdRolUsuario;
                    string parValue = rolUsuario.rolUsuario;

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
