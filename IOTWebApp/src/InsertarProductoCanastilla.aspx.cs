/*
 * Adds a convenience-store product for the signed-in user's station owner. Users whose station
 * lacks the CANAS module are sent to LogOut.aspx. On first load the category list is filled with
 * the owner's categories, sorted by name. LinkButtonConfirmar_Click copies the form into a
 * ProductoCanastilla and calls CanastillaBL together with a LogOperacion that identifies the
 * station and user. The returned id is then turned into a success message or a specific
 * duplicate-field message.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class InsertarProductoCanastilla : System.Web.UI.Page
    {
        private SessionSky sessionSky;
        /// <summary>
        /// One instance serves both the category load and the insert within a request, and it is
        /// recreated with each page instance.
        /// </summary>
        private CanastillaBL canastillaBL = new CanastillaBL();

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // Response.Redirect with one argument ends the response, so nothing below runs for
            // users without the module.
            if (sessionSky.ModulosEstacion.Contains("CANAS") == false) { Response.Redirect("LogOut.aspx"); }

            if (this.Page.IsPostBack == false)
            {
                TraerCategoriasProductoCanastilla(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
                TextBoxNombreProducto.Focus();
            }
        }

        #region Functions

        private void LimpiarFormulario()
        {
            DropDownListControlInventario.SelectedValue = "-1";
            DropDownListActivo.SelectedValue = "-1";
            DropDownListCategoriaProductoCanastilla.SelectedValue = "-1";
            TextBoxCodigoBarras.Text = "";
            TextBoxCodigoSistema.Text = "";
            TextBoxDescripcionProducto.Text = "";
            TextBoxImpuesto.Text = "";
            TextBoxNombreProducto.Text = "";
            TextBoxPrecioUnitario.Text = "";
        }

        #endregion

        #region Buttons

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("ProductosCanastilla.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;

            try
            {
                ProductoCanastilla productoCanastilla = new ProductoCanastilla();
                // Convert.ToBoolean accepts only the text true or false, in any case. The "-1"
                // placeholder, or any other text, throws, and the catch below shows the error.
                productoCanastilla.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                productoCanastilla.ControlInventario = Convert.ToBoolean(DropDownListControlInventario.SelectedValue);
                // New products are always created with quantity 1 and an empty image.
                productoCanastilla.Cantidad = 1;
                productoCanastilla.CodigoBarras = TextBoxCodigoBarras.Text;
                productoCanastilla.CodigoSistema = TextBoxCodigoSistema.Text;
                productoCanastilla.Descripcion = TextBoxDescripcionProducto.Text;
                productoCanastilla.IdCategoriaProducto = Convert.ToInt32(DropDownListCategoriaProductoCanastilla.SelectedValue);
                productoCanastilla.IdPropietarioEDS = sessionSky.UsuarioRegistrado.IdPropietarioEDS;
                productoCanastilla.Imagen = "";
                productoCanastilla.Impuesto = Convert.ToDecimal(TextBoxImpuesto.Text);
                productoCanastilla.Nombre = TextBoxNombreProducto.Text;
                // The category name is taken from the visible text of the selected item, so it
                // matches what the user picked.
                productoCanastilla.NombreCategoriaProducto = DropDownListCategoriaProductoCanastilla.SelectedItem.Text;
                productoCanastilla.Precio = Convert.ToDecimal(TextBoxPrecioUnitario.Text);

                LogOperacion logOperacion = new LogOperacion();
                logOperacion.IdEstacion = sessionSky.IdEstacion;
                logOperacion.IdUsuario = sessionSky.UsuarioRegistrado.IdUsuario;

                // The returned id carries the outcome: a positive value is the new product id, and
                // zero or a negative value is a status code handled below.
                productoCanastilla.IdProducto = canastillaBL.InsertarProductoCanastilla(productoCanastilla, logOperacion);

                if (productoCanastilla.IdProducto > 0)
                {
                    LimpiarFormulario();
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. Identificación del registro: " + productoCanastilla.IdProducto;
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";

                    // 0 means a general failure, and -1, -2 and -3 mean the name, system code or
                    // barcode is already in use. Any other negative value sets only the red style
                    // and leaves the previous message text.
                    switch (productoCanastilla.IdProducto)
                    {
                        case 0: LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                            break;
                        case -1: LabelMensaje.Text = "Nombre producto ya existe. No se adiciono registro.";
                            break;
                        case -2: LabelMensaje.Text = "Código Sistema ya existe. No se adiciono registro.";
                            break;
                        case -3: LabelMensaje.Text = "Código de Barras ya existe. No se adiciono registro.";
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

        #endregion

        /// <summary>
        /// Copies the categories into id and name pairs so the list can be sorted by name before
        /// binding, then puts the "-1" placeholder at the top.
        /// </summary>
        private void TraerCategoriasProductoCanastilla(int idPropietarioEDS)
        {
            List<CategoriaProductoCanastilla> categorias = canastillaBL.TraerCategoriasProductoCanastilla(idPropietarioEDS);

                List<KeyValuePair<int, string>> values = new List<KeyValuePair<int, string>>();

                foreach (CategoriaProductoCanastilla categoriaProductoCanastilla in categorias)
                {
                    int Key = categoriaProductoCanastilla.IdCategoriaProducto;
                    string Value = categoriaProductoCanastilla.NombreCategoria;

                    values.Add(new KeyValuePair<int, string>(Key, Value));
                }

                DropDownListCategoriaProductoCanastilla.Items.Clear();
                DropDownListCategoriaProductoCanastilla.DataSource = values.OrderBy(item => item.Value);
                DropDownListCategoriaProductoCanastilla.DataValueField = "Key";
                DropDownListCategoriaProductoCanastilla.DataTextField = "Value";
                DropDownListCategoriaProductoCanastilla.DataBind();
                DropDownListCategoriaProductoCanastilla.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListCategoriaProductoCanastilla.SelectedValue = "-1";
        }
    }
}
