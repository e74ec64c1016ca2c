/*
 * Lists the recovered sales of the session's station for one day and lets the user pick a day,
 * page through results, open a sale or export the grid. The first load uses the current date.
 * Later requests take the date from the text box. Selecting a row stores the sale id in the
 * session and goes to the general sale page. The export renders the grid's HTML and sends it as an
 * Excel-typed download.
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
    public partial class VentasRecuperadas : System.Web.UI.Page
    {
        private SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            // The session object is cast and used without the module check the sales pages make.
            sessionSky = (SessionSky)Session["SessionSky"];
            // Without a session the redirect ends the response, so the code below never sees a
            // null sessionSky.
            if (sessionSky == null)
            {
                Response.Redirect("LogOut.aspx");
            }
            if (!Page.IsPostBack)
            {
                // -1 marks that no sale has been chosen yet on this visit.
                sessionSky.IdVenta = -1;
                Session["SessionSky"] = sessionSky;
                DateTime fecha = DateTime.Now;
                // Convert.ToDateTime on a DateTime returns the value unchanged, so the first load
                // passes the current time of day. Later calls parse the "yyyy-MM-dd" text, which
                // gives midnight of that day.
                TraerUltimasVentasRecuperadasResumida(sessionSky.IdEstacion, Convert.ToDateTime(fecha));
                TextBoxFecha.Text = fecha.ToString("yyyy-MM-dd");
                TextBoxFecha.Focus();
            }
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            LinkButtonConsultar.Enabled = false;
            LabelMensaje.Text = "";
            LabelMensaje.Visible = false;
            VentaBL ventaBL = new VentaBL();
            List<VentaResumida> listaVentasRecuperadas = new List<VentaResumida>();
            // The text is parsed with the current culture. The assignment replaces the empty list
            // created just above.
            listaVentasRecuperadas = ventaBL.TraerVentasRecuperadasResumida(sessionSky.IdEstacion, Convert.ToDateTime(TextBoxFecha.Text));
            GridViewVentas.DataSource = listaVentasRecuperadas;
            GridViewVentas.DataBind();
            if (listaVentasRecuperadas.Count.Equals(0))
            {
                LabelMensaje.CssClass = "alert alert-warning";
                LabelMensaje.Text = "La consulta no produjo resultados.";
                LabelMensaje.Visible = true;
                LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }
            LinkButtonConsultar.Enabled = true;
            LinkButtonConsultar.Focus();
        }

        private void TraerUltimasVentasRecuperadasResumida(int idEstacion, DateTime fecha)
        {
            VentaBL ventaBL = new VentaBL();
            List<VentaResumida> listaVentasRecuperadas = ventaBL.TraerVentasRecuperadasResumida(idEstacion, fecha);
            GridViewVentas.DataSource = listaVentasRecuperadas;
            GridViewVentas.DataBind();
            if (listaVentasRecuperadas.Count.Equals(0))
            {
                LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }
        }

        /// <summary>
        /// The grid is rebound from the text box date so the new page index applies to fresh data.
        /// </summary>
        protected void GridViewVentas_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            GridViewVentas.PageIndex = e.NewPageIndex;
            TraerUltimasVentasRecuperadasResumida(sessionSky.IdEstacion, Convert.ToDateTime(TextBoxFecha.Text));
        }

        protected void GridViewVentas_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                int index = Convert.ToInt32(e.CommandArgument);
                // CommandArgument is the row index within the current page, and the first data key
                // is the sale id read by the sale page.
                sessionSky.IdVenta = Convert.ToInt32(GridViewVentas.DataKeys[index].Values[0]);
                Session["SessionSky"] = sessionSky;
                Response.Redirect("Venta.aspx");
            }
        }

        protected void LinkButtonActualizar_Click(object sender, EventArgs e)
        {
            TraerUltimasVentasRecuperadasResumida(sessionSky.IdEstacion, Convert.ToDateTime(TextBoxFecha.Text));
        }

        /// <summary>
        /// Sends the grid's HTML markup under an Excel MIME type with an .xls name. Spreadsheet
        /// programs open it as a table.
        /// </summary>
        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            string fileName = "Datos.xls";

            // Anything already buffered is discarded so the download contains only the rendered
            // grid.
            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";

            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName);
            GridViewVentas.GridLines = GridLines.Both;
            GridViewVentas.HeaderStyle.Font.Bold = true;
            // Paging is turned off and the grid rebound so every row of the result is exported.
            GridViewVentas.AllowPaging = false;
            TraerUltimasVentasRecuperadasResumida(sessionSky.IdEstacion, Convert.ToDateTime(TextBoxFecha.Text));
            GridViewVentas.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            // Ends the response so the page's own markup is not appended after the table.
            Response.End();
        }

        /// <summary>
        /// The grid is rendered outside the page's form during export. The empty override skips the
        /// base check that would otherwise throw.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
