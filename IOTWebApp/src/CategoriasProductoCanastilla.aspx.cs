/*
 * Lists the basket product categories of the logged-in user's station owner in a grid. The grid
 * can be filtered by name, sorted by any column, paged, exported as an Excel-typed HTML download,
 * or used to open a category for editing. Every reload goes through
 * TraerCategoriasProductoCanastilla, which fetches the full list, filters it in memory by the text
 * box, optionally sorts it by reflection, and binds it. Sort column and direction live in view
 * state, so they last only across postbacks of this page. The category chosen for editing reaches
 * the next page through the session object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class CategoriasProductoCanastilla : System.Web.UI.Page
    {
        SessionSky sessionSky;

        /// <summary>
        /// Defaults to Descending when unset, so the first sorted load, which flips it, sorts
        /// ascending. The value toggles on every sorted call whatever the column, so clicking a new
        /// column sorts it opposite to the previous one.
        /// </summary>
        private string DireccionOrdenar
        {
            get
            {
                if (ViewState["DireccionOrdenar"] == null)
                {
                    return "Descending";
                }
                return ViewState["DireccionOrdenar"].ToString();
            }
            set
            {
                ViewState["DireccionOrdenar"] = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // Only stations whose modules include CANAS may use this page; Redirect ends the
            // response for everyone else.
            if (!sessionSky.ModulosEstacion.Contains("CANAS"))
            {
                Response.Redirect("LogOut.aspx");
            }
            if (!this.Page.IsPostBack)
            {
                // Clears any category left selected from an earlier visit and stores the object
                // back into the session.
                sessionSky.IdCategoriaProductoCanastilla = -1;
                Session["SessionSky"] = sessionSky;
                // The first load sorts by category name; with the default direction this gives
                // ascending order and saves NombreCategoria as the sort column.
                TraerCategoriasProductoCanastilla("NombreCategoria");
            }
        }

        protected void GridViewCategoriasProductoCanastilla_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            GridViewCategoriasProductoCanastilla.PageIndex = e.NewPageIndex;
            // Filtering and clearing call with no sort expression, which skips sorting, so
            // the rows come back in the order the business layer returns them. Paging reapplies
            // the last sort; the direction is pre-flipped because the sorted call flips it back.
            string expresionOrdenar = ViewState["ExpresionOrdenar"] as string;
            if (expresionOrdenar != null)
            {
                DireccionOrdenar = DireccionOrdenar == "Ascending" ? "Descending" : "Ascending";
            }
            this.TraerCategoriasProductoCanastilla(expresionOrdenar);
        }

        protected void GridViewCategoriasProductoCanastilla_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                // CommandArgument is the row's index within the current page, which is also the
                // index into DataKeys for the rows just bound.
                int rowIndex = Convert.ToInt32(e.CommandArgument);
                // The first data key value is the category id, and it is passed to the edit page
                // through the session rather than the query string.
                sessionSky.IdCategoriaProductoCanastilla = Convert.ToInt32(GridViewCategoriasProductoCanastilla.DataKeys[rowIndex].Values[0]);
                Session["SessionSky"] = sessionSky;
                Response.Redirect("ActualizarCategoriaProductoCanastilla.aspx");
            }
        }

        protected void GridViewCategoriasProductoCanastilla_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The bound boolean renders as True or False and is shown as Si or No; any other
                // text, including an empty cell, becomes No.
                if (e.Row.Cells[2].Text.Equals("True"))
                {
                    e.Row.Cells[2].Text = "Si";
                }
                else
                {
                    e.Row.Cells[2].Text = "No";
                }
            }
        }

        protected void GridViewCategoriasProductoCanastilla_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Each header click flips the stored direction, so clicking the same header twice
            // gives ascending and then descending.
            this.TraerCategoriasProductoCanastilla(e.SortExpression);
        }

        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            Response.Redirect("InsertarCategoriaProductoCanastilla.aspx");
        }

        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            string filename = "Datos.xls";
            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";
            StringWriter stringWrite = new StringWriter();
            System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            Response.Cache.SetCacheability(System.Web.HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + filename);
            GridViewCategoriasProductoCanastilla.AllowPaging = false;
            // Reuses the paging handler to go back to page 0 and rebuild the list with the current
            // filter and the saved sort, now without paging.
            GridViewCategoriasProductoCanastilla_PageIndexChanging(sender, new GridViewPageEventArgs(0));
            GridViewCategoriasProductoCanastilla.GridLines = GridLines.Both;
            GridViewCategoriasProductoCanastilla.HeaderStyle.Font.Bold = true;
            GridViewCategoriasProductoCanastilla.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            Response.End();
        }

        protected void LinkButtonFiltrar_Click(object sender, EventArgs e)
        {
            // Called with no sort column, so sorting is skipped, but the stored column and
            // direction stay in view state for later paging.
            this.TraerCategoriasProductoCanastilla();
        }

        protected void LinkButtonLimpiar_Click(object sender, EventArgs e)
        {
            TextBoxFiltroNombreCategoria.Text = "";
            this.TraerCategoriasProductoCanastilla();
        }
        private void TraerCategoriasProductoCanastilla(string expresionOrdenar = null)
        {
            int idPropietarioEDS = sessionSky.UsuarioRegistrado.IdPropietarioEDS;
            List<CategoriaProductoCanastilla> lstResultado = new CanastillaBL().TraerCategoriasProductoCanastilla(idPropietarioEDS);
            //----Filtra el grid---
            string filtro = TextBoxFiltroNombreCategoria.Text;
            // An empty filter keeps every row. Otherwise a row matches when its name contains the
            // filter text, compared after upper-casing both.
            if (!filtro.Equals(""))
            {
                lstResultado = lstResultado.Where(x => x.NombreCategoria.ToUpper().Contains(filtro.ToUpper())).ToList();
            }
            //---Ordena los registros del Grid---
            if (expresionOrdenar != null)
            {
                // Saved so that paging and export can reapply the same column.
                ViewState["ExpresionOrdenar"] = expresionOrdenar;
                DireccionOrdenar = DireccionOrdenar == "Ascending" ? "Descending" : "Ascending";
                // The sort expression must match a public property name of
                // CategoriaProductoCanastilla exactly, because it is looked up by reflection.
                var propertyInfo = typeof(CategoriaProductoCanastilla).GetProperty(expresionOrdenar);
                if (DireccionOrdenar == "Ascending")
                {
                    lstResultado = lstResultado.OrderBy(x => propertyInfo.GetValue(x, null)).ToList();
                }
                else
                {
                    lstResultado = lstResultado.OrderByDescending(x => propertyInfo.GetValue(x, null)).ToList();
                }
            }
            //---Llena GridVew y muestra boton exportar a excel
            GridViewCategoriasProductoCanastilla.DataSource = lstResultado;
            GridViewCategoriasProductoCanastilla.DataBind();
            //---Esconde o muestra el boton exportar a excel
            if (lstResultado.Count.Equals(0))
            {
                // Hidden when the data, or the filter, leaves no rows to export.
                LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }
        }
        /// <summary>
        /// This empty override lets the export render the grid outside the page's server form.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
