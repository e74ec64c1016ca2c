/*
 * Lists the shop products of the signed-in owner and sends the user on to the add, edit or
 * warehouse-assignment pages. Products are chosen by category, filtered by a name fragment and
 * sorted by clicking grid headers. Page_Load checks access through the session object and fills
 * the category combo on the first request. Every later handler reads the combo's value and calls
 * TraerProductoCanastillaPorCategoria, which fetches, filters, sorts and binds the grid. The sort
 * column and direction live in ViewState, so paging and export reuse them, and the chosen product
 * id reaches the next page through the session object, written before each redirect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class ProductosCanastilla : System.Web.UI.Page
    {
        /// <summary>
        /// Business-layer object used for both the category list and the product queries; a new one
        /// is created with each page instance, so one per request.
        /// </summary>
        CanastillaBL canastillaBL = new CanastillaBL();
        /// <summary>
        /// Read again at the start of every request in Page_Load, so the event handlers that run
        /// after it can use it; the code writes changes back to Session["SessionSky"] after each
        /// one.
        /// </summary>
        private SessionSky sessionSky;
        /// <summary>
        /// Kept in ViewState so it survives postbacks. With nothing stored it reads as
        /// "Descending", so the first sort request flips it to "Ascending".
        /// </summary>
        private String DireccionOrdenar
        {
            get
            {
                if (ViewState["DireccionOrdenar"] == null)
                {
                    return "Descending";
                }
                else
                {
                    return ViewState["DireccionOrdenar"].ToString();
                }
            }
            set
            {
                ViewState["DireccionOrdenar"] = value;
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // Users whose station module list lacks "CANAS" are sent to LogOut.aspx before
            // anything else runs.
            if (!sessionSky.ModulosEstacion.Contains("CANAS"))
            {
                Response.Redirect("LogOut.aspx");
            }
            if (!Page.IsPostBack)
            {
                // -1 marks that no product is chosen yet, and the value is stored back in the
                // session right away.
                sessionSky.IdProductoCanastilla = -1;
                Session["SessionSky"] = sessionSky;
                // Categories are loaded only on the first request; on postbacks the combo is not
                // rebuilt, so the user's selection stays in place.
                TraerCategoriasProductoCanastilla(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
                ComboBoxCategoriaProductoCanastilla.Focus();
            }
        }
        protected void ComboBoxCategoriaProductoCanastilla_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "-1" is the "Seleccionar" placeholder, so nothing loads until a real choice is made,
            // while "0" means all categories. Passing "Nombre" sorts by name and also flips the
            // stored direction.
            if (!ComboBoxCategoriaProductoCanastilla.SelectedValue.Equals("-1"))
            {
                int idCategoriaProductoCanastilla = Convert.ToInt32(ComboBoxCategoriaProductoCanastilla.SelectedValue);
                TraerProductoCanastillaPorCategoria(idCategoriaProductoCanastilla, "Nombre");
            }
        }
        protected void GridViewProductosCanastilla_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The value is converted without the placeholder check; with "-1" the list method
            // matches neither branch and binds an empty list. No sort expression is passed, so the
            // current column and direction are kept across pages.
            int idCategoriaProductoCanastilla = Convert.ToInt32(ComboBoxCategoriaProductoCanastilla.SelectedValue);
            GridViewProductosCanastilla.PageIndex = e.NewPageIndex;
            TraerProductoCanastillaPorCategoria(idCategoriaProductoCanastilla);
        }
        protected void GridViewCategoriasProductoCanastilla_RowCommand(Object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                // For "Select", CommandArgument is the row index within the current grid page, and
                // it indexes the grid's DataKeys to get the product id.
                int idFila = Convert.ToInt32(e.CommandArgument);
                sessionSky.IdProductoCanastilla = Convert.ToInt32(GridViewProductosCanastilla.DataKeys[idFila].Values[0]);
                Session["SessionSky"] = sessionSky;
                Response.Redirect("ActualizarProductoCanastilla.aspx");
            }
            else if (e.CommandName.Equals("AsignarBodega"))
            {
                // For "AsignarBodega", CommandArgument already holds the product id itself, not a
                // row index.
                string idProducto = e.CommandArgument.ToString();
                sessionSky.IdProductoCanastilla = Convert.ToInt32(idProducto);
                Session["SessionSky"] = sessionSky;
                Response.Redirect("AsignarBodegaProducto.aspx");
            }
        }
        protected void GridViewProductosCanastilla_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Columns 6 and 7 are read as boolean text: "True" shows as "Si", and anything
                // else, including an empty cell, shows as "No". A change in the grid's column
                // order must be matched here.
                if (e.Row.Cells[6].Text.Equals("True"))
                {
                    e.Row.Cells[6].Text = "Si";
                }
                else
                {
                    e.Row.Cells[6].Text = "No";
                }
                if (e.Row.Cells[7].Text.Equals("True"))
                {
                    e.Row.Cells[7].Text = "Si";
                }
                else
                {
                    e.Row.Cells[7].Text = "No";
                }
            }
        }
        protected void GridViewProductosCanastilla_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Sorting does nothing while the placeholder is selected. Each header click passes its
            // SortExpression, which flips the direction: the first click gives Ascending and a
            // second click on any header gives Descending.
            if (!ComboBoxCategoriaProductoCanastilla.SelectedValue.Equals("-1"))
            {
                int idCategoriaProductoCanastilla = Convert.ToInt32(ComboBoxCategoriaProductoCanastilla.SelectedValue);
                TraerProductoCanastillaPorCategoria(idCategoriaProductoCanastilla, e.SortExpression);
            }
        }
        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            Response.Redirect("InsertarProductoCanastilla.aspx");
        }
        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            // The grid is sent as an HTML table with an Excel content type and an attachment
            // header, so the browser downloads Datos.xls instead of showing a page.
            string fileName = "Datos.xls";
            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";
            System.IO.StringWriter stringWrite = new System.IO.StringWriter();
            System.Web.UI.HtmlTextWriter htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName);
            // Paging is turned off and the grid rebound so every matching row is written, not just
            // the current page; with no sort expression passed, the stored order is kept.
            GridViewProductosCanastilla.AllowPaging = false;
            TraerProductoCanastillaPorCategoria(Convert.ToInt32(ComboBoxCategoriaProductoCanastilla.SelectedValue));
            GridViewProductosCanastilla.GridLines = GridLines.Both;
            GridViewProductosCanastilla.HeaderStyle.Font.Bold = true;
            // The grid is rendered into the string writer outside the page's normal rendering,
            // which is why VerifyRenderingInServerForm is overridden below.
            GridViewProductosCanastilla.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            // Ending the response here stops the rest of the page markup from being appended to
            // the file.
            Response.End();
        }
        protected void LinkButtonFiltrar_Click(object sender, EventArgs e)
        {
            if (!ComboBoxCategoriaProductoCanastilla.SelectedValue.Equals("-1"))
            {
                int idCategoriaProductoCanastilla = Convert.ToInt32(ComboBoxCategoriaProductoCanastilla.SelectedValue);
                TraerProductoCanastillaPorCategoria(idCategoriaProductoCanastilla, "Nombre");
            }
        }
        protected void LinkButtonLimpiar_Click(object sender, EventArgs e)
        {
            // Clearing the name filter before rebinding brings back the whole category, sorted by
            // name.
            TextBoxFiltroNombre.Text = "";
            if (!ComboBoxCategoriaProductoCanastilla.SelectedValue.Equals("-1"))
            {
                int idCategoriaProductoCanastilla = Convert.ToInt32(ComboBoxCategoriaProductoCanastilla.SelectedValue);
                TraerProductoCanastillaPorCategoria(idCategoriaProductoCanastilla, "Nombre");
            }
        }
        private void TraerCategoriasProductoCanastilla(int idPropietarioEDS)
        {
            // The categories are turned into id/name pairs so the combo can bind on Key and Value,
            // ordered by name.
            List<CategoriaProductoCanastilla> listaCategoriaProductoCanastilla = canastillaBL.TraerCategoriasProductoCanastilla(idPropietarioEDS);
            List<KeyValuePair<int, string>> itemsCategoriaCanastilla = new List<KeyValuePair<int, string>>();
            foreach (CategoriaProductoCanastilla categoriaProductoCanastilla in listaCategoriaProductoCanastilla)
            {
                int key = categoriaProductoCanastilla.IdCategoriaProducto;
                string value = categoriaProductoCanastilla.NombreCategoria;
                itemsCategoriaCanastilla.Add(new KeyValuePair<int, string>(key, value));
            }
            ComboBoxCategoriaProductoCanastilla.Items.Clear();
            ComboBoxCategoriaProductoCanastilla.DataSource = itemsCategoriaCanastilla.OrderBy(item => item.Value);
            ComboBoxCategoriaProductoCanastilla.DataValueField = "Key";
            ComboBoxCategoriaProductoCanastilla.DataTextField = "Value";
            ComboBoxCategoriaProductoCanastilla.DataBind();
            // The fixed entries are inserted after binding so they stay on top whatever the sort:
            // "Seleccionar" (-1) as the placeholder and "Todas" (0) for every category of the
            // owner.
            ComboBoxCategoriaProductoCanastilla.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            ComboBoxCategoriaProductoCanastilla.Items.Insert(1, new ListItem("Todas", "0"));
            ComboBoxCategoriaProductoCanastilla.SelectedValue = "-1";
        }
        private void TraerProductoCanastillaPorCategoria(int idCategoriaProductoCanastilla, string expresionOrdenar = null)
        {
            List<ProductoCanastilla> listaProductosCanastilla = new List<ProductoCanastilla>();
            // 0 loads every product of the owner, a positive id loads one category, and any
            // negative id leaves the list empty.
            if (idCategoriaProductoCanastilla == 0)
            {
                listaProductosCanastilla = canastillaBL.TraerProductosCanastillaPorPropietarioEDS(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
            }
            if (idCategoriaProductoCanastilla > 0)
            {
                listaProductosCanastilla = canastillaBL.TraerProductosCanastillaPorCategoria(idCategoriaProductoCanastilla);
            }
            string filtro = TextBoxFiltroNombre.Text;
            if (!filtro.Equals(""))
            {
                // The match is a case-insensitive substring test done in memory after the fetch:
                // the filter "ace" becomes "ACE" and matches a product named "Aceite" ("ACEITE").
                listaProductosCanastilla = listaProductosCanastilla.Where(x => x.Nombre.ToUpper().Contains(filtro.ToUpper())).ToList();
            }
            if (expresionOrdenar != null)
            {
                // Only a new expression flips the direction and is remembered. Calls without one,
                // from paging and export, reuse the stored expression unchanged. For example, with
                // nothing stored the direction reads Descending and becomes Ascending; a later
                // call with "Precio" turns it to Descending.
                DireccionOrdenar = (DireccionOrdenar == "Ascending") ? "Descending" : "Ascending";
                ViewState["ExpresionOrdenar"] = expresionOrdenar;
            }
            expresionOrdenar = expresionOrdenar ?? (string)ViewState["ExpresionOrdenar"];
            if (expresionOrdenar != null)
            {
                // The expression must be the name of a public property of ProductoCanastilla,
                // because the values to order by are read through reflection.
                PropertyInfo propiedad = typeof(ProductoCanastilla).GetProperty(expresionOrdenar);
                if (DireccionOrdenar == "Ascending")
                {
                    listaProductosCanastilla = listaProductosCanastilla.OrderBy(x => propiedad.GetValue(x, null)).ToList();
                }
                else
                {
                    listaProductosCanastilla = listaProductosCanastilla.OrderByDescending(x => propiedad.GetValue(x, null)).ToList();
                }
            }
            GridViewProductosCanastilla.DataSource = listaProductosCanastilla;
            GridViewProductosCanastilla.DataBind();
            // The export link appears only when the bound list has at least one row.
            if (listaProductosCanastilla.Count.Equals(0))
            {
                LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }
        }
        /// <summary>
        /// Left empty so that rendering the grid outside a server form during the Excel export does
        /// not throw.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
