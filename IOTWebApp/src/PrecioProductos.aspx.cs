/*
 * Lists the product prices of the session's station in a grid, querying them only on the first
 * load. Selecting a row stores that row's id in the session and moves to InsertarHoraFeliz.aspx.
 * An export link sends the grid to the browser as a spreadsheet file.
 */
using Entidades;
using IOTControl;
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class PrecioProductos : System.Web.UI.Page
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
                TraerPrecioProductos(sessionSky.IdEstacion);
            }
        }

        protected void GridViewPrecioProducto_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                // CommandArgument holds the row's index in the grid. It is used to read that row's
                // first data key into IdPrecioProducto, before the session is written back and the
                // browser redirected.
                int index = Convert.ToInt32(e.CommandArgument);
                sessionSky.IdPrecioProducto = Convert.ToInt32(GridViewPrecioProducto.DataKeys[index].Values[0]);
                Session["SessionSky"] = sessionSky;
                Response.Redirect("InsertarHoraFeliz.aspx");
            }
        }
        #endregion

        #region Methods
        private void TraerPrecioProductos(int idEstacion)
        {
            PrecioProductoBL precioProductoBl = new PrecioProductoBL();
            GridViewPrecioProducto.DataSource = precioProductoBl.TraerPrecioProductos(sessionSky.IdEstacion);
            GridViewPrecioProducto.DataBind();
            // Counts the grid's bound rows rather than a list. With no prices, the export link is
            // hidden.
            if (GridViewPrecioProducto.Rows.Count.Equals(0))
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
            // Renders the rows the grid already holds, without querying again; on this postback
            // Page_Load did not rebind the grid.
            GridViewPrecioProducto.GridLines = GridLines.Both;
            GridViewPrecioProducto.HeaderStyle.Font.Bold = true;
            GridViewPrecioProducto.RenderControl(htw);
            Response.Write(sw.ToString());
            Response.End();
        }

        /// <summary>
        /// Empty so the grid can be rendered outside the server form during export.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
        #endregion
    }
}
