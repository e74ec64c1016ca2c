/*
 * Edits a fleet-owner user through UsuarioPropietarioFlotaBL and is reachable only while a
 * SessionSky exists whose ModulosEstacion contains "FLOTL". Page_Load fills the active fleet roles
 * and then, for a chosen user, copies the stored values into the form. It keeps the client id in
 * LabelIdClienteEDS so the save can send it back. The confirm handler builds a new record from the
 * controls, the session's user id and that label, keeping the stored password when the box is left
 * blank. It then shows the numeric result in LabelMensaje.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IOTWebApp
{
    public partial class ActualizarUsuarioPropietarioFlota : System.Web.UI.Page
    {
        UsuarioPropietarioFlotaBL usuarioBl = new UsuarioPropietarioFlotaBL();
        SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // The null test comes first, so ModulosEstacion is only read on a real session. A
            // missing session or missing module sends the request to LogOut.aspx, and
            // Response.Redirect ends the response there.
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("FLOTL"))
                Response.Redirect("LogOut.aspx");

            if (!Page.IsPostBack)
            {
                // Roles are bound before the user's role is selected, since selection needs an
                // existing item.
                TraerRolesUsuarioPropietarioFlota();

                if (!sessionSky.IdUsuarioPropietarioFlota.Equals(-1))
                {
                    UsuarioPropietarioFlota usuario = usuarioBl.TraerUsuarioPropietarioFlota(sessionSky.IdUsuarioPropietarioFlota);
                    DropDownListActivo.SelectedValue = usuario.Activo.ToString();
                    // The stored role is selected only if it is among the active roles bound
                    // above. Otherwise Seleccionar (-1) stays chosen.
                    if (DropDownListRolUsuario.Items.FindByValue(usuario.IdRolUsuario.ToString()) != null)
                        DropDownListRolUsuario.SelectedValue = usuario.IdRolUsuario.ToString();
                    // The client id is not editable. The label keeps it across the postback
                    // through view state, so LinkButtonConfirmar_Click can read it back.
                    LabelIdClienteEDS.Text = usuario.IdClienteEDS.ToString();
                    TextBoxApellido.Text = usuario.Apellido;
                    TextBoxClave.Text = String.Empty;
                    TextBoxConfirmacionClave.Text = String.Empty;
                    TextBoxDireccion.Text = usuario.Direccion;
                    TextBoxEmail.Text = usuario.Email;
                    TextBoxNombre.Text = usuario.Nombre;
                    TextBoxTelefono.Text = usuario.Telefono;
                    TextBoxUsuario.Text = usuario.usuario;

                    TextBoxNombre.Focus();
                }
            }
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("UsuariosPropietarioFlota.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;

            try
            {
                UsuarioPropietarioFlotaBL usuarioPropietarioFlotaBL = new IOTControl.UsuarioPropietarioFlotaBL();

                UsuarioPropietarioFlota usuario = new UsuarioPropietarioFlota();

                usuario.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                usuario.Apellido = TextBoxApellido.Text;
                usuario.Clave = TextBoxClave.Text;
                // A blank password box on an existing user keeps the current password, which is
                // read again from the business layer. When the id is -1, the blank text is sent.
                if (String.IsNullOrEmpty(usuario.Clave) && !sessionSky.IdUsuarioPropietarioFlota.Equals(-1))
                    usuario.Clave = usuarioBl.TraerUsuarioPropietarioFlota(sessionSky.IdUsuarioPropietarioFlota).Clave;
                usuario.Direccion = TextBoxDireccion.Text;
                usuario.Email = TextBoxEmail.Text;
                // If the label does not hold a number, Convert.ToInt32 throws and the catch shows
                // the message.
                usuario.IdClienteEDS = Convert.ToInt32(LabelIdClienteEDS.Text);
                usuario.IdRolUsuario = DropDownListRolUsuario.SelectedValue;
                usuario.IdUsuario = sessionSky.IdUsuarioPropietarioFlota;
                usuario.Nombre = TextBoxNombre.Text;
                usuario.Telefono = TextBoxTelefono.Text;
                usuario.usuario = TextBoxUsuario.Text;

                Int32 x = usuarioBl.ActualizarUsuarioPropietarioFlota(usuario);
                // Above 0 means success, -1 means the user name is already taken and 0 means
                // failure. Other values keep the red style and leave the label text unchanged.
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

            // This runs on every path, including after an exception, so the button is usable
            // again.
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }

        /// <summary>
        /// Binds only roles whose Activo flag is set, sorted by display name, using IdRol as value
        /// and Rol as text. It then inserts Seleccionar (-1) at the top and selects it. Roles A
        /// "Norte" (active), B "Sur" (inactive) and C "Este" (active) give Seleccionar(-1),
        /// Este(C), Norte(A).
        /// </summary>
        void TraerRolesUsuarioPropietarioFlota()
        {
            RolUsuarioPropietarioFlotaBL rolUsuarioBL = new IOTControl.RolUsuarioPropietarioFlotaBL();
            List<RolUsuarioPropietarioFlota> rolesUsuariosBD = rolUsuarioBL.TraerRolesUsuarioPropietarioFlota();

            List<KeyValuePair<String, String>> rolesUsuarios = new List<KeyValuePair<String, String>>();
            foreach (var item in rolesUsuariosBD)
            {
                if (item.Activo)
                {
                    String nombreRol = item.IdRol;
                    String rolUsuario = item.Rol;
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
