/*
 * Edits a product record whose id is stored in session, only for sessions whose station modules
 * include "CANAS". Page_Load sends users without a session or without that module to LogOut.aspx.
 * On first load, when the owner and product ids are set, it binds the owner's categories and then
 * fills the form from the stored product. Confirm builds a ProductoCanastilla from the form and
 * session, calls CanastillaBL.ActualizarProductoCanastilla and maps return codes 0 to -3 to
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IOTControl;
using Entidades;

namespace IOTWebApp
{
    public partial class ActualizarProductoCanastilla : System.Web.UI.Page
    {
        /// <summary>
        /// One business-layer instance per page instance, used both to load the categories and the
        /// product and to save the product.
        /// </summary>
        CanastillaBL canastillaBL = new CanastillaBL();
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // The null check runs before any member of sessionSky is used.
            // Response.Redirect(string) ends the response, so the rest of Page_Load does not run.
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("CANAS"))
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!this.Page.IsPostBack)
            {
                // Both the owner id and the product id must differ from -1. Otherwise the form
                // stays empty on first load.
                if (!sessionSky.UsuarioRegistrado.IdPropietarioEDS.Equals(-1) && !sessionSky.IdProductoCanastilla.Equals(-1)) {
                    // Categories are bound first so that the product's category id below matches
                    // an existing item. The binding also resets the selection to "-1".
                    TraerCategoriasProductoCanastilla(sessionSky.UsuarioRegistrado.IdPropietarioEDS);

                    ProductoCanastilla producto = canastillaBL.TraerProductoCanastilla(sessionSky.IdProductoCanastilla);
                    DropDownListControlInventario.SelectedValue = producto.ControlInventario.ToString();
                    DropDownListActivo.SelectedValue = producto.Activo.ToString();
                    DropDownListCategoriaProductoCanastilla.SelectedValue = producto.IdCategoriaProducto.ToString();
                    TextBoxCodigoBarras.Text = producto.CodigoBarras.ToString();
                    TextBoxCodigoSistema.Text = producto.CodigoSistema.ToString();
                    TextBoxDescripcionProducto.Text = producto.Descripcion;
                    TextBoxId.Text = producto.IdProducto.ToString();
                    TextBoxImpuesto.Text = producto.Impuesto.ToString();
                    TextBoxNombreProducto.Text = producto.Nombre;
                    TextBoxPrecioUnitario.Text = producto.Precio.ToString();                    
                    TextBoxNombreProducto.Focus();
                }
            }
        }

        /// <summary>
        /// Builds pairs of category id and name, then binds them sorted alphabetically by name,
        /// with the "Seleccionar"/"-1" placeholder inserted afterwards at the top.
        /// </summary>
        private void TraerCategoriasProductoCanastilla(int idPropietarioEDS)
        {
            List<CategoriaProductoCanastilla> lista = canastillaBL.TraerCategoriasProductoCanastilla(idPropietarioEDS);
            List<KeyValuePair<int, string>> misCategoriasProductoCanastilla = new List<KeyValuePair<int, string>>();

            foreach (CategoriaProductoCanastilla item in lista)
            {
                int forKey = item.IdCategoriaProducto;
                string forValue = item.NombreCategoria;
                misCategoriasProductoCanastilla.Add(new KeyValuePair<int, string>(forKey, forValue));
            }

            DropDownListCategoriaProductoCanastilla.Items.Clear();
            DropDownListCategoriaProductoCanastilla.DataSource = misCategoriasProductoCanastilla.OrderBy(item => item.Value);
            DropDownListCategoriaProductoCanastilla.DataValueField = "Key";
            DropDownListCategoriaProductoCanastilla.DataTextField = "Value";
            DropDownListCategoriaProductoCanastilla.DataBind();
            DropDownListCategoriaProductoCanastilla.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListCategoriaProductoCanastilla.SelectedValue = "-1";
        }
        
        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("ProductosCanastilla.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;
            try
            {
                ProductoCanastilla producto = new ProductoCanastilla();
                producto.ControlInventario = Convert.ToBoolean(DropDownListControlInventario.SelectedValue);
                producto.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                // Cantidad is always sent as 1 and Imagen as an empty string, whatever the stored
                // product holds.
                producto.Cantidad = 1;
                producto.CodigoBarras = TextBoxCodigoBarras.Text;
                producto.CodigoSistema = TextBoxCodigoSistema.Text;
                producto.Descripcion = TextBoxDescripcionProducto.Text;
                producto.IdCategoriaProducto = Convert.ToInt32(DropDownListCategoriaProductoCanastilla.SelectedValue);
                // The product and owner ids come from session, not from TextBoxId.
                producto.IdProducto = sessionSky.IdProductoCanastilla;
                producto.IdPropietarioEDS = sessionSky.UsuarioRegistrado.IdPropietarioEDS;
                producto.Imagen = "";
                // Convert.ToDecimal uses the current culture, so whether "19,5" or "19.5" parses
                // depends on the server culture. A failure is caught below.
                producto.Impuesto = Convert.ToDecimal(TextBoxImpuesto.Text);
                producto.Nombre = TextBoxNombreProducto.Text;
                // The category's display name is sent along with its id, taken from the selected
                // list item.
                producto.NombreCategoriaProducto = DropDownListCategoriaProductoCanastilla.SelectedItem.Text;
                producto.Precio = Convert.ToDecimal(TextBoxPrecioUnitario.Text);
                int valor = canastillaBL.ActualizarProductoCanastilla(producto);
                if (valor > 0)
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. ID: " + producto.IdProducto.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    // Each known code names the field that clashed. Any other non-positive value
                    // sets only the danger style, leaving the earlier text.
                    switch (valor)
                    {
                        case 0:
                            LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                            break;
                        case -1:
                            LabelMensaje.Text = "Nombre producto ya existe. No se adiciono registro.";
                            break;
                        case -2:
                            LabelMensaje.Text = "Código Sistema ya existe. No se adiciono registro.";
                            break;
                        case -3:
                            LabelMensaje.Text = "Código de Barras ya existe. No se adiciono registro.";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in building or saving the product is shown as its message, and the
                // button is still enabled again afterwards.
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }

            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }
    }
}
