/*
 * Adds a product category for the CANAS module, owned by the signed-in user's station owner. The
 * confirm handler builds a CategoriaProductoCanastilla from the name and the active choice and
 * passes it to CanastillaBL. It reads the returned number as either the new record's id or a
 * result code that picks the message.
 */
using System;

namespace IOTWebApp
{
    public partial class InsertarCategoriaProductoCanastilla : System.Web.UI.Page
    {
        private Entidades.SessionSky sessionSky;
        #region Init
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (Entidades.SessionSky)Session["SessionSky"];
            // Sessions without CANAS among the station modules are sent to logout, and the
            // redirect ends the request.
            if (!sessionSky.ModulosEstacion.Contains("CANAS"))
            {
                Response.Redirect("LogOut.aspx");
            }
            if (!Page.IsPostBack)
            {
                TextBoxNombreCategoria.Focus();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// This is called only after a successful insert, so a failed attempt leaves the entered
        /// values in place for correction.
        /// </summary>
        private void LimpiarFormulario()
        {
            DropDownListActivo.SelectedValue = "-1";
            TextBoxNombreCategoria.Text = "";
        }
        #endregion

        #region Events
        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("CategoriasProductoCanastilla.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;
            try
            {
                IOTControl.CanastillaBL objeto = new IOTControl.CanastillaBL();
                Entidades.CategoriaProductoCanastilla categoriaProducto = new Entidades.CategoriaProductoCanastilla();
                // Convert.ToBoolean accepts only True or False text, in any case. Leaving the "-1"
                // placeholder selected throws a FormatException, which the catch block reports.
                categoriaProducto.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                categoriaProducto.NombreCategoria = TextBoxNombreCategoria.Text;
                categoriaProducto.IdPropietarioEDS = sessionSky.UsuarioRegistrado.IdPropietarioEDS;
                categoriaProducto.IdCategoriaProducto = objeto.InsertarCategoriaProductoCanastilla(categoriaProducto);
                // Positive values are the new id: for example, 17 clears the form and reports 17.
                // A value of -1 means the name already exists and 0 is a general failure. Any
                // other negative value gets the red style but keeps the label's earlier text.
                if (categoriaProducto.IdCategoriaProducto > 0)
                {
                    LimpiarFormulario();
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = $"Actividad ejecutada exitosamente. Identificación del registro: {categoriaProducto.IdCategoriaProducto.ToString()}";
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    switch (categoriaProducto.IdCategoriaProducto)
                    {
                        case -1:
                            LabelMensaje.Text = "Nombre categoría ya existe. No se adiciono registro.";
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
