/*
 * Edits a station user by loading the station's roles and the chosen user's data into the form,
 * then saving the form back through UsuarioBL. SessionSky in session supplies the station id, the
 * user being edited and the logged-in user, whose IdPropietarioEDS is copied onto the saved
 * record. Page_Load fills the role list before reading the user so the stored role can be
 * selected. Both steps run only on the first request, so postbacks keep what was typed. The
 * password boxes start empty, and a blank password on save keeps the stored one.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IOTWebApp
{
    public partial class ActualizarUsuario : System.Web.UI.Page
    {
        UsuarioBL usuarioBl = new UsuarioBL();
        SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            if (!Page.IsPostBack)
            {
                // Roles for the session's station are loaded before the user is read, because a
                // role can only be selected once its item exists in the list.
                TraerRolesUsuario(sessionSky.IdEstacion);

                // An IdUsuario of -1 leaves the form blank apart from the role list.
                if (!sessionSky.IdUsuario.Equals(-1))
                {
                    Usuario usuario = usuarioBl.TraerUsuario(sessionSky.IdUsuario);
                    DropDownListActivo.SelectedValue = usuario.Activo.ToString();
                    TextBoxApellido.Text = usuario.Apellido;
                    TextBoxNombre.Text = usuario.Nombre;
                    // The stored password is never shown, so both password boxes start empty.
                    TextBoxClave.Text = String.Empty;
                    TextBoxConfirmacionClave.Text = String.Empty;
                    TextBoxDireccion.Text = usuario.Direccion;
                    TextBoxEmail.Text = usuario.Email;
                    TextBoxTelefono.Text = usuario.Telefono;
                    TextBoxUsuario.Text = usuario.usuario;
                    // A station role id above 0 takes precedence. Otherwise the user's
                    // IdRolUsuario is selected only if the list holds it. A role filtered out by
                    // TraerRolesUsuario, such as PERS, leaves the Seleccionar entry chosen.
                    if (usuario.IdRolEstacion > 0)
                        DropDownListRolUsuario.SelectedValue = usuario.IdRolEstacion.ToString();
                    else if (DropDownListRolUsuario.Items.FindByValue(usuario.IdRolUsuario) != null)
                        DropDownListRolUsuario.SelectedValue = usuario.IdRolUsuario.ToString();
                    TextBoxNombre.Focus();
                }
            }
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
                UsuarioBL usuarioBL = new IOTControl.UsuarioBL();

                Usuario usuario = new Usuario();

                usuario.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                usuario.Apellido = TextBoxApellido.Text;
                usuario.Clave = TextBoxClave.Text;
                // An empty password box on an existing user means the current password is kept: it
                // is read again from UsuarioBL and sent unchanged. When IdUsuario is -1, the empty
                // text is sent as is.
                if (String.IsNullOrEmpty(usuario.Clave) && !sessionSky.IdUsuario.Equals(-1))
                    usuario.Clave = usuarioBl.TraerUsuario(sessionSky.IdUsuario).Clave;
                usuario.Direccion = TextBoxDireccion.Text;
                usuario.Email = TextBoxEmail.Text;
                usuario.IdPropietarioEDS = sessionSky.UsuarioRegistrado.IdPropietarioEDS;
                // The role id is the selected value string, which is "-1" if the placeholder is
                // still chosen.
                usuario.IdRolUsuario = DropDownListRolUsuario.SelectedValue;
                usuario.IdUsuario = sessionSky.IdUsuario;
                usuario.Nombre = TextBoxNombre.Text;
                usuario.Telefono = TextBoxTelefono.Text;
                usuario.usuario = TextBoxUsuario.Text;

                Int32 x = usuarioBl.ActualizarUsuario(usuario);
                // Above 0 means success, -1 means the user name is already in use and 0 means
                // failure. Other values keep the red style and leave the text unchanged.
                if (x > 0)
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. ID: " + usuario.IdUsuario.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    if (x.Equals(-1))
                        LabelMensaje.Text = "Usuario ya existe. No se adiciono registro.";
                    else
                    {
                        if (x.Equals(0))
                            LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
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
        /// Binds the roles for idEstacion except the one with id PERS, sorted by display name,
        /// using the role id as value and the name as text. It then inserts Seleccionar (-1) at the
        /// top and selects it. Roles ADM "Caja", PERS "Otro" and OPR "Admin" give Seleccionar(-1),
        /// Admin(OPR), Caja(ADM).
        /// </summary>
        void TraerRolesUsuario(Int32 idEstacion)
        {
            RolUsuarioBL rolUsuarioBL = new RolUsuarioBL();
            List<RolUsuario> rolesUsuariosBD = rolUsuarioBL.TraerRolesUsuario(idEstacion);

            List<KeyValuePair<String, String>> rolesUsuarios = new List<KeyValuePair<String, String>>();
            foreach (var item in rolesUsuariosBD)
            {
                if (item.IdRolUsuario != "PERS")
                {
                    String nombreRol = item.IdRolUsuario;
                    String rolUsuario = item.rolUsuario;
                    rolesUsuarios.Add(new KeyValuePair<String, String>(nombreRol, rolUsuario));
                }
            }


            DropDownListRolUsuario.Items.Clear();

            DropDownListRolUsuario.DataSource = rolesUsuarios.OrderBy(item => item.Value);
            DropDownListRolUsuario.DataValueField = "Key";
            DropDownListRolUsuario.DataTextField = "Value";
            DropDownListRolUsuario.DataBind();

            DropDownListRolUsuario.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Seleccionar", "-1"));
            DropDownListRolUsuario.SelectedValue = "-1";

        }
    }
}
