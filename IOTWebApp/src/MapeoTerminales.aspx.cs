/*
 * Lists the terminals of the station in the session in a paged grid. Selecting a row stores its
 * terminal id in the session object and redirects to the update page. Exporting rebinds every
 * terminal without paging and sends the grid as an Excel-openable download. Boolean cells in the
 * fourth column are shown as "Si" or "No".
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class MapeoTerminales : System.Web.UI.Page
    {
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            if (!Page.IsPostBack)
            {
                Session["SessionSky"] = sessionSky;

                // Loads the grid only on the first request; paging and export rebind it
                // themselves.
                TraerTerminales(sessionSky.IdEstacion);
            }
        }

        private void TraerTerminales(int idEstacion)
        {
            List<Terminal> resultado = new TerminalBL().TraerTerminales(idEstacion);
            this.GridViewTerminales.DataSource = resultado;
            this.GridViewTerminales.DataBind();
            // With paging on, Rows.Count is the number of rows on the current page, not the total
            // number of terminals.
            if (this.GridViewTerminales.Rows.Count.Equals(0))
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
            Response.Redirect("InsertarTerminal.aspx");
        }

        /// <summary>
        /// The grid has to be rebound after its page index changes, or it keeps showing the old
        /// rows.
        /// </summary>
        protected void GridViewTerminales_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            this.GridViewTerminales.PageIndex = e.NewPageIndex;
            TraerTerminales(sessionSky.IdEstacion);
        }

        protected void GridViewTerminales_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                int codigoIndex;
                codigoIndex = Convert.ToInt32(e.CommandArgument);
                // CommandArgument is the row index within the current page, which matches the Rows
                // collection. The terminal id is read from the second cell's text, so it depends
                // on the column order in the markup.
                sessionSky.IdTerminal = GridViewTerminales.Rows[codigoIndex].Cells[1].Text;
                Session["SessionSky"] = sessionSky;

                // The id reaches the next page only through the session object saved just above.
                Response.Redirect("ActualizarTerminal.aspx");
            }
        }

        protected void GridViewTerminales_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Only the exact text "True" becomes "Si"; anything else, including an empty cell,
                // becomes "No".
                if (e.Row.Cells[3].Text.Equals("True"))
                {
                    e.Row.Cells[3].Text = "Si";
                }
                else
                {
                    e.Row.Cells[3].Text = "No";
                }
            }
        }

        protected void GridViewTerminales_Sorting(object sender, GridViewSortEventArgs e)
        {

        }

        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            //para excel

            string nombreArchivo = "Datos.xls";
            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";
            System.IO.StringWriter stringWriter = new System.IO.StringWriter();
            HtmlTextWriter htmlTextWriter = new HtmlTextWriter(stringWriter);
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + nombreArchivo);
            // Paging is turned off and the grid rebound so that the export holds every terminal.
            // Response.End below means this setting is never shown in the normal page view.
            this.GridViewTerminales.AllowPaging = false;
            TraerTerminales(sessionSky.IdEstacion);
            this.GridViewTerminales.GridLines = GridLines.Both;
            this.GridViewTerminales.HeaderStyle.Font.Bold = true;
            this.GridViewTerminales.RenderControl(htmlTextWriter);
            Response.Write(stringWriter.ToString());
            Response.End();
        }

        /// <summary>
        /// Left empty so the grid can be rendered outside the server form for the export; the base
        /// method throws otherwise.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
