/*
 * Shows the packet log for a single day chosen in a date box and can download the shown grid as an
 * Excel-openable file. Both the first load and the query and refresh buttons go through
 * TraerLogPaquetes. It turns the date text into a start-of-day to end-of-day range and binds the
 * returned list to the grid.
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
    public partial class LogPaquetes : System.Web.UI.Page
    {
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            if (!Page.IsPostBack)
            {
                Session["SessionSky"] = sessionSky;

                // The default is today in yyyy-MM-dd form, so adding a time suffix in
                // TraerLogPaquetes gives a string that can be parsed.
                this.TextBoxFecha.Text = DateTime.Now.ToString("yyyy-MM-dd");

                TraerLogPaquetes(); 

            }
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            TraerLogPaquetes();
        }

        private void TraerLogPaquetes()
        {
            LogBL logBL = new LogBL();
            // Date text D becomes the range "D 00:00:00" to "D 23:59:59", which covers the whole
            // day to the last second.
            string fechaLog = TextBoxFecha.Text + " 00:00:00";
            string fechaFinal = TextBoxFecha.Text + " 23:59:59";
            // Convert.ToDateTime parses with the current culture. Unparsable date text throws
            // here, and no handler on this page catches it.
            List<LogPaquete> resultado = logBL.TraerLogPaquetes(Convert.ToDateTime(fechaLog), Convert.ToDateTime(fechaFinal));
            this.GridViewLog.DataSource = resultado;
            this.GridViewLog.DataBind();
            // The export link is shown only when the query returned rows.
            if (resultado.Count.Equals(0))
            {
                this.LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }

        }

protected void LinkButtonActualizar_Click(object sender, EventArgs e)
        {
            TraerLogPaquetes();
        }

        /// <summary>
        /// Renders the grid as it was last bound, restored from view state and not queried again,
        /// as HTML. It then sends that HTML with an Excel content type and an .xls attachment name.
        /// </summary>
        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            //para excel

            string nombreArchivo = "DatosLogPaquetes.xls";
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
            this.GridViewLog.GridLines = GridLines.Both;
            this.GridViewLog.HeaderStyle.Font.Bold = true;
            this.GridViewLog.RenderControl(htmlTextWriter);
            Response.Write(stringWriter.ToString());
            // Response.End stops the rest of the page lifecycle, so only the rendered grid is sent
            // and not the page.
            Response.End();
        }

        /// <summary>
        /// Left empty so the grid can be rendered on its own for the export; the base method throws
        /// when a control is rendered outside the server form.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
