/*
 * Lists the scheduled product prices of the session's station in a paged grid, links to the page
 * that adds one, and exports every row as a spreadsheet file. Each bind queries the prices again
 * for the station in the session, whether it comes from the first load, a page change or an
 * export.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class PreciosProductoProgramados : System.Web.UI.Page
    {
        #region Attributes
        private SessionSky sessionSky;
        #endregion

        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!Page.IsPostBack)
            {
                TraerPreciosProductoProgramados(sessionSky.IdEstacion);
            }
        }

        protected void GridViewPreciosProductoProgramados_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            GridViewPreciosProductoProgramados.PageIndex = e.NewPageIndex;
            // The grid holds no data across postbacks, so after the page index is set the list is
            // fetched again.
            TraerPreciosProductoProgramados(sessionSky.IdEstacion);
        }

        protected void LinkButtonAdicionar_Click(object sender, EventArgs e)
        {
            Response.Redirect("InsertarPrecioProductoProgramado.aspx");
        }
        #endregion

        #region Methods
        private void TraerPreciosProductoProgramados(int idEstacion)
        {
            PrecioProductoProgramadoBL precioProductoProgramadoBl = new PrecioProductoProgramadoBL();
            // The idEstacion argument is not used; the query takes the station from sessionSky.
            List<PrecioProductoProgramado> listPreciosProductoProgramados = precioProductoProgramadoBl.TraerPreciosProductoProgramados(sessionSky.IdEstacion);
            GridViewPreciosProductoProgramados.DataSource = listPreciosProductoProgramados;
            GridViewPreciosProductoProgramados.DataBind();
            // The export link is visible only when at least one scheduled price exists.
            if (listPreciosProductoProgramados.Count.Equals(0))
            {
                LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }
        }

        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            string attachment = "Datos.xls";
            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";
            StringWriter sw = new StringWriter();
            HtmlTextWriter htw = new HtmlTextWriter(sw);
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + attachment);
            // Paging is turned off before rebinding, so the file includes all scheduled prices and
            // not just the rows of the current page.
            GridViewPreciosProductoProgramados.AllowPaging = false;
            TraerPreciosProductoProgramados(sessionSky.IdEstacion);
            GridViewPreciosProductoProgramados.GridLines = GridLines.Both;
            GridViewPreciosProductoProgramados.HeaderStyle.Font.Bold = true;
            GridViewPreciosProductoProgramados.RenderControl(htw);
            Response.Write(sw.ToString());
            // Ending the response keeps the page markup out of the downloaded file.
            Response.End();
        }

        /// <summary>
        /// Empty, to skip the server-form check that RenderControl on the grid would otherwise
        /// fail.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
        #endregion
    }
}
