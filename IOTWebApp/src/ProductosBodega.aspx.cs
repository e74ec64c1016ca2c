/*
 * Lists the stock products of the session's warehouse in a paged grid and lets the user raise or
 * lower a product's quantity from its row. Page_Load checks the session's station modules and
 * loads the grid on the first request. Every later change of page or stock runs Cargar again,
 * which asks BodegaBL for the list by sessionSky.IdBodega and rebinds it. A row command reads the
 * amount typed in that row and sends it to BodegaBL as an "AJUSTE" movement by the logged-in user.
 * The outcome is shown in LabelMensaje. Page_Load must fill sessionSky before any handler runs,
 * since they all read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class ProductosBodega : System.Web.UI.Page
    {
        SessionSky sessionSky;
        BodegaBL bodegaBL = new BodegaBL();

        private string DireccionOrdenar
        {
            get
            {
                if (this.ViewState["DireccionOrdenar"] == null)
                {
                    return "Descending";
                }
                return this.ViewState["DireccionOrdenar"].ToString();
            }
            set
            {
                this.ViewState["DireccionOrdenar"] = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The session object carries the warehouse id, the station modules and the registered
            // user that every handler below reads.
            sessionSky = (SessionSky)Session["SessionSky"];

            // Users whose station modules lack "CANAS" are sent to LogOut.aspx; Response.Redirect
            // ends the response here, so the grid is never loaded for them.
            if (!sessionSky.ModulosEstacion.Contains("CANAS"))
            {
                Response.Redirect("LogOut.aspx");
            }
            // Only the first request binds here; on postbacks the event handlers call Cargar after
            // they change the page index or the stock.
            if (!Page.IsPostBack)
            {
                Session["SessionSky"] = sessionSky;
                Cargar();
            }
        }
        protected void foo()
        {

        }

        protected void Cargar()
        {
            // The list is fetched fresh from BodegaBL on every bind, so the grid always shows
            // stored stock rather than a cached copy.
            List<ProductoBodegaTablaModel> listaProducto = bodegaBL.TraerProductosBodega(sessionSky.IdBodega);

            GridViewProductos.DataSource = listaProducto;
            GridViewProductos.DataBind();
        }

        protected void GridViewProductos_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // With no data source control behind it, the GridView does not rebind by itself, so
            // the new index is set first and Cargar then supplies the rows for that page.
            GridViewProductos.PageIndex = e.NewPageIndex;
            Cargar();
        }

        protected void GridViewProductos_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // Pager clicks also arrive here with CommandName "Page"; they are left to
            // GridViewProductos_PageIndexChanging.
            if (e.CommandName.Equals("Page"))
            {
                return;
            }

            // The clicked button's naming container is its grid row, which is where the quantity
            // box txtNumElementos lives.
            GridViewRow gvrow = (GridViewRow)((LinkButton)e.CommandSource).NamingContainer;
            int index = gvrow.RowIndex;
            string varText = ((System.Web.UI.WebControls.TextBox)gvrow.FindControl("txtNumElementos")).Text; //como leer el valor de un texbox

            // CommandArgument carries four pipe-separated integers; for "15|2|7|3", ivaInterno is
            // 15, bodega 2, producto 7 and proveedor 3. int.Parse throws if a field is missing or
            // not numeric.
            string[] arreglo = e.CommandArgument.ToString().Split('|');

            int proveedor = int.Parse(arreglo[3]);
            int bodega = int.Parse(arreglo[1]);
            int producto = int.Parse(arreglo[2]);
            int ivaInterno = int.Parse(arreglo[0]);

            int numero;
            // Empty or non-integer text such as "abc" stops here with an error message and no
            // stock change, and the grid is not reloaded on this path.
            if (string.IsNullOrEmpty(varText) == true || !int.TryParse(varText, out numero)) 
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ingrese un valor válido mayor a 0";
                return;
            }

            // Zero and negative amounts such as "-5" parse but are refused, so the amount sent to
            // BodegaBL is always at least 1.
            if (numero <= 0)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ingrese un valor válido mayor a 0";
                return;
            }
            int Resultado = -3;
            


            // A false return shows the generic error. A true return is read through Resultado: 0
            // success, -1 main warehouse minimum or maximum broken, -2 this warehouse's limits
            // broken, -3 error. Any other code leaves the label as it was.
            if (e.CommandName.Equals("Disminuir"))
            {
                 if (bodegaBL.DisminuirStockBodega(sessionSky.IdBodega,ivaInterno,numero,sessionSky.UsuarioRegistrado.IdUsuario,"AJUSTE",out Resultado) == true)
                {
                    switch (Resultado)
                    {
                        case 0:
                            LabelMensaje.CssClass = "alert alert-success";
                            LabelMensaje.Text = "Valor actualizado correctamente, porfavor revise";
                            break;
                        case -1:
                            LabelMensaje.CssClass = "alert alert-danger";
                            LabelMensaje.Text = "Al hacer el cambio incumple el stock minimo o maximo de la bodega principal, porfavor ingrese un valor válido";
                            break;
                        case -2:
                            LabelMensaje.CssClass = "alert alert-danger";
                            LabelMensaje.Text = "Al hacer el cambio incumple el stock minimo o maximo de la bodega, porfavor ingrese un valor válido";
                            break;
                        case -3:
                            LabelMensaje.CssClass = "alert alert-danger";
                            LabelMensaje.Text = "Ocurrió un error al ejecutar la activdad, no se actualizó el inventario";
                            break;
                    }
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    LabelMensaje.Text = "Ocurrió un error al ejecutar la activdad, no se actualizó el inventario";
                }
                
                
            }

            // Uses the same code mapping as the decrease branch, with the amount added to the
            // stock instead of removed.
            if (e.CommandName.Equals("Aumentar"))
            {
                if (bodegaBL.AumentarStockBodega(sessionSky.IdBodega, ivaInterno, numero, sessionSky.UsuarioRegistrado.IdUsuario, "AJUSTE", out Resultado) == true)
                {
                    switch (Resultado)
                    {
                        
                        case 0:
                            LabelMensaje.CssClass = "alert alert-success";
                            LabelMensaje.Text = "Valor actualizado correctamente, porfavor revise";
                            break;
                        case -1:
                            LabelMensaje.CssClass = "alert alert-danger";
                            LabelMensaje.Text = "Al hacer el cambio incumple el stock minimo o maximo de la bodega principal, porfavor ingrese un valor válido";
                            break;
                        case -2:
                            LabelMensaje.CssClass = "alert alert-danger";
                            LabelMensaje.Text = "Al hacer el cambio incumple el stock minimo o maximo de la bodega, porfavor ingrese un valor válido";
                            break;
                        case -3:
                            LabelMensaje.CssClass = "alert alert-danger";
                            LabelMensaje.Text = "Ocurrió un error al ejecutar la activdad, no se actualizó el inventario";
                            break;
                    }
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad, no se actualizó el inventario";
                }
            }
            // Reloading after either command shows the stock as stored after the change.
            Cargar();

            
        }

        protected void GridViewProductos_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows are rewritten; header and footer rows keep their text.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Column 4 holds a boolean rendered as "True" or "False" and is shown as "Si" or
                // "No"; any other text, empty included, also becomes "No". Moving that column in
                // the markup changes which cell this touches.
                if (e.Row.Cells[4].Text.Equals("True"))
                {
                    e.Row.Cells[4].Text = "Si";
                }
                else
                {
                    e.Row.Cells[4].Text = "No";
                }
            }
        }

        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            // The add button just navigates away; nothing on this page is saved first.
            Response.Redirect("InsertarBodegaCanasta.aspx");
        }

        /// <summary>
        /// The empty override skips the base check that throws when a control is rendered outside a
        /// form with runat="server".
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
