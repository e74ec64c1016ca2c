/*
 * Edits one basket product category whose id was chosen earlier and stored in SessionSky.
 * Page_Load requires the station to have the "CANAS" module, then on the first request fills the
 * form from CanastillaBL using the session id. Confirmar rebuilds the category from the form, the
 * session id and the logged-in user's owner id, sends it back through CanastillaBL and turns the
 * integer result into a success or error message. The session must already hold a SessionSky
 * object before any handler runs.
 */
using Entidades;
using IOTControl;
using System;

namespace IOTWebApp
{
    public partial class ActualizarCategoriaProductoCanastilla : System.Web.UI.Page
    {
        #region Atributo
        /// <summary>
        /// Read from the session on every request in Page_Load, which ASP.NET runs before the click
        /// handlers, so they can rely on it being set.
        /// </summary>
        private SessionSky sessionSky;
        CanastillaBL canastillaBL = new CanastillaBL();
        #endregion Atributo

        #region Eventos
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // Response.Redirect with one argument ends the current request, so nothing below runs
            // for a station without this module.
            if (!sessionSky.ModulosEstacion.Contains("CANAS"))
            {
                Response.Redirect("LogOut.aspx");
            }

            // -1 means no category is selected. On postbacks the controls keep the user's edits
            // through view state instead of being reloaded from the database.
            if (!Page.IsPostBack && !sessionSky.IdCategoriaProductoCanastilla.Equals(-1))
            {
                CategoriaProductoCanastilla categoriaProductoCanastilla = canastillaBL.TraerCategoriaProductoCanastilla(sessionSky.IdCategoriaProductoCanastilla);

                // The dropdown values must be "True" and "False", as produced by Boolean.ToString,
                // because the same value is read back with Convert.ToBoolean on save.
                DropDownListActivo.SelectedValue = categoriaProductoCanastilla.Activo.ToString();
                TextBoxId.Text = categoriaProductoCanastilla.IdCategoriaProducto.ToString();
                TextBoxNombreCategoria.Text = categoriaProductoCanastilla.NombreCategoria;

                TextBoxNombreCategoria.Focus();
            }
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("CategoriasProductoCanastilla.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            // Disabled while the update runs and enabled again at the end, whether the update
            // succeeded, failed or threw.
            LinkButtonConfirmar.Enabled = false;

            try
            {
                CategoriaProductoCanastilla categoriaProductoCanastilla = new CategoriaProductoCanastilla();
                categoriaProductoCanastilla.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                categoriaProductoCanastilla.NombreCategoria = TextBoxNombreCategoria.Text;
                categoriaProductoCanastilla.IdPropietarioEDS = sessionSky.UsuarioRegistrado.IdPropietarioEDS;
                // The id comes from the session, not from TextBoxId, so text typed into the
                // displayed id has no effect on which row is updated.
                categoriaProductoCanastilla.IdCategoriaProducto = sessionSky.IdCategoriaProductoCanastilla;

                int actualizarCategoriaProductoCanastilla = canastillaBL.ActualizarCategoriaProductoCanastilla(categoriaProductoCanastilla);

                // Result codes: above 0 is success, 0 means no row was updated, and -1 means the
                // category name already exists.
                if (actualizarCategoriaProductoCanastilla > 0)
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. ID: " + categoriaProductoCanastilla.IdCategoriaProducto.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    switch (actualizarCategoriaProductoCanastilla)
                    {
                        case 0:
                            LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se actualizo registro.";
                            break;
                        case -1:
                            LabelMensaje.Text = "Nombre categoría ya existe. No se actualizo registro.";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from parsing or the business layer is shown to the user here
                // instead of propagating.
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }

            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }
        #endregion Eventos
    }
}
