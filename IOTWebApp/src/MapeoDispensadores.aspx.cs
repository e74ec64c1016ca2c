/*
 * Lists the dispensers of the session's station in a paged grid, with actions to add one, open one
 * for editing, or download the list as a spreadsheet. Selection is passed on through the shared
 * SessionSky object: the chosen id is written into it and the session entry is stored again before
 * redirecting to the edit page. On the first load the id is cleared so that no earlier selection
 * carries over. Paging and export both refetch the full list from DispensadorBL.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class MapeoDispensadores : System.Web.UI.Page
    {
        private SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!this.Page.IsPostBack)
            {
                // IdDispensador is a string, unlike the integer ids on the other mapping pages, so
                // it is cleared with an empty string rather than -1.
                sessionSky.IdDispensador = "";
                Session["SessionSky"] = sessionSky;
                TraerDispensadores(sessionSky.IdEstacion);
            }
        }
        private void TraerDispensadores(int idEstacion)
        {
            DispensadorBL vlNegocios = new DispensadorBL();
            List<Dispensador> lstData = vlNegocios.TraerDispensadores(idEstacion);
            /*dispensador Configuracion*/            
            GridViewDispensadores.DataSource = lstData;
            GridViewDispensadores.DataBind();
            // Rows holds only the rows of the displayed page; when the list is empty, the export
            // link is hidden.
            if (GridViewDispensadores.Rows.Count.Equals(0))
            {
                this.LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                this.LinkButtonExportarExcel.Visible = true;
            }
            
        }
        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            Response.Redirect("InsertarDispensador.aspx");
        }

        protected void GridViewDispensadores_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The page keeps no data between requests, so a page change refetches the whole list
            // and lets the grid show the requested slice.
            GridViewDispensadores.PageIndex = e.NewPageIndex;
            TraerDispensadores(this.sessionSky.IdEstacion);
        }

        protected void GridViewDispensadores_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                int rowIndex = Convert.ToInt32(e.CommandArgument);
                // The id comes from the displayed text of the second column rather than from
                // DataKeys, so the markup must keep that column in position 1.
                sessionSky.IdDispensador = GridViewDispensadores.Rows[rowIndex].Cells[1].Text;
                Session["SessionSky"] = sessionSky;
                Response.Redirect("ActualizarDispensador.aspx");
            }
        }

        protected void GridViewDispensadores_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Only the exact text "True" becomes "Si"; "False", an empty cell or any other
                // text becomes "No".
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
        protected void GridViewDispensadores_Sorting(object sender, GridViewSortEventArgs e)
        {

        }

        /// <summary>
        /// Renders the grid to HTML in memory and sends it as an Excel attachment named Datos.xls.
        /// Paging is turned off and the data rebound first so that every row, not only the visible
        /// page, goes into the file. Response.End stops the page from writing its normal output
        /// after the file content.
        /// </summary>
        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            string filename = "Datos.xls";
            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";
            System.IO.StringWriter stringWrite = new System.IO.StringWriter();
            System.Web.UI.HtmlTextWriter htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + filename);
            GridViewDispensadores.AllowPaging = false;
            TraerDispensadores(this.sessionSky.IdEstacion);
            GridViewDispensadores.GridLines = GridLines.Both;
            GridViewDispensadores.HeaderStyle.Font.Bold = true;
            GridViewDispensadores.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            Response.End();
        }

        /// <summary>
        /// Left empty so that RenderControl can render the grid outside the page's server form
        /// during export; the base implementation would throw there.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
            /*required to avoid the run time error "
               Control 'GridView1' of type 'Grid View' must be placed inside a form tag with runat=server."*/
        }

    }
}
