/*
 * Lists the islands of the session's station in a paged grid, with actions to add an island, open
 * one for editing, or download the list for Excel. The selected island's id reaches the edit page
 * through the SessionSky object, which is written back to the session before the redirect. On the
 * first load IdIsla is set to -1 so that no old selection is left. TraerIslas fetches from IslaBL,
 * binds, and toggles the export link, and paging and export both call it.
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
    public partial class MapeoIslas : System.Web.UI.Page
    {
        private SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            if (!this.Page.IsPostBack)
            {
                // -1 stands for no island chosen; only the Select row command stores a real id.
                this.sessionSky.IdIsla = -1;
                Session["SessionSky"] = sessionSky;
                TraerIslas(sessionSky.IdEstacion);
            }
        }
        private void TraerIslas(int idEstacion)
        {
            IslaBL vlNegocios = new IslaBL();
            List<Isla> lstData = vlNegocios.TraerIslas(idEstacion);
            /*Isla Configuracion*/
            
            GridViewIslas.DataSource = lstData;

            GridViewIslas.DataBind();
            // The export link appears only when the bound page has rows, which for an empty list
            // it does not.
            if (GridViewIslas.Rows.Count.Equals(0))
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
            Response.Redirect("InsertarIsla.aspx");
        }

        protected void GridViewIslas_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // Setting the new index and rebinding the whole list lets the grid show the requested
            // page; nothing is cached between requests.
            GridViewIslas.PageIndex = e.NewPageIndex;
            TraerIslas(this.sessionSky.IdEstacion);
        }

        protected void GridViewIslas_RowCommand(object sender, GridViewCommandEventArgs e)
        {

            if (e.CommandName.Equals("Select"))
            {
                int rowIndex = Convert.ToInt32(e.CommandArgument);
                // Takes the first data key of the clicked row; rowIndex and DataKeys both refer to
                // the displayed page only.
                sessionSky.IdIsla = Convert.ToInt32(GridViewIslas.DataKeys[rowIndex].Values[0]);
                Session["SessionSky"] = sessionSky;
                Response.Redirect("ActualizarIsla.aspx");                
            }
        }

        protected void GridViewIslas_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // The third column holds the flag text; "True" becomes "Si" and every other value,
                // including empty, becomes "No".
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
        protected void GridViewIslas_Sorting(object sender, GridViewSortEventArgs e)
        {

        }

        /// <summary>
        /// Produces a Datos.xls download from the grid's rendered HTML. Paging is disabled and the
        /// islands rebound so that the file holds all rows, and Response.End stops page processing
        /// once the file content is written.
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
            GridViewIslas.AllowPaging = false;
            TraerIslas(this.sessionSky.IdEstacion);
            GridViewIslas.GridLines = GridLines.Both;
            GridViewIslas.HeaderStyle.Font.Bold = true;
            GridViewIslas.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            Response.End();
        }
        /// <summary>
        /// Overridden with no body so that rendering the grid during export does not throw for
        /// being outside the page's form.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
            /*required to avoid the run time error "
               Control 'GridView1' of type 'Grid View' must be placed inside a form tag with runat=server."*/
        }

    }
}
