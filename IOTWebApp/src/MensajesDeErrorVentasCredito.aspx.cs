/*
 * Lists the station's rejected online credit authorizations for one chosen day and can export them
 * as a spreadsheet download. Every path turns a single date into the range from its midnight to
 * 23:59:59 and passes that range to TraerMensajes. TraerMensajes binds the grid and shows the
 * export link only when rows come back. The first request loads today and fills the date box. The
 * consult button uses the typed date, the refresh button uses today, and paging reuses the typed
 * date. Export calls the paging handler with paging off to bind all rows, then renders the grid
 * into the response.
 */
using AjaxControlToolkit;
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public class MensajesDeErrorVentasCredito : System.Web.UI.Page
    {
        SessionSky sessionSky;
        protected LinkButton LinkButtonActualizar;
        protected TextBox TextBoxFecha;
        protected CalendarExtender CalendarExtenderFecha;
        protected System.Web.UI.WebControls.Image ImageCalendarioFecha;
        protected LinkButton LinkButtonConsultar;
        protected HtmlGenericControl LabelMensaje;
        protected GridView GridViewAutorizacionesRechazadas;
        protected LinkButton LinkButtonExportarExcel;

        /// <summary>
        /// Binds the rejected authorizations in the given range for the session's station. An empty
        /// result shows a message naming the start date, and any exception from the query shows a
        /// server message. Both of these cases hide the export link.
        /// </summary>
        private void TraerMensajes(DateTime pFechaInicial, DateTime pFechaFinal)
        {
            try
            {
                AutorizacionOnlineBL autorizacionOnlineBL = new AutorizacionOnlineBL();
                List<AutorizacionOnLine> autorizacionfalladas = new List<AutorizacionOnLine>();
                autorizacionfalladas = autorizacionOnlineBL.TraerAutorizacionesOnlineRechazadas(sessionSky.IdEstacion, pFechaInicial, pFechaFinal);
                GridViewAutorizacionesRechazadas.DataSource = autorizacionfalladas;
                GridViewAutorizacionesRechazadas.DataBind();
                if (autorizacionfalladas.Count.Equals(0))
                {
                    LabelMensaje.InnerText = "La consulta para el día " + pFechaInicial.Date.ToString("yyyy-MM-dd") + " no produjo resultados";
                    LabelMensaje.Visible = true;
                    LinkButtonExportarExcel.Visible = false;
                }
                else{ LinkButtonExportarExcel.Visible = true;}
            }
            catch (Exception)
            {
                LabelMensaje.InnerText = "No fue posible efecutar su consulta. Problemas del servidor";
                LabelMensaje.Visible = true;
                LinkButtonExportarExcel.Visible = false;
            }

        }

        protected void GridViewAutorizacionesRechazadas_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            GridViewAutorizacionesRechazadas.PageIndex = e.NewPageIndex;
            // An empty date box falls back to today. Text that cannot be parsed stops with a
            // message before any rebinding.
            DateTime fecha = DateTime.MinValue;
            if (TextBoxFecha.Text.Length > 0)
            {
                if (!DateTime.TryParse(TextBoxFecha.Text, out fecha))
                {
                    LabelMensaje.Visible = true;
                    LabelMensaje.InnerText = "Problemas con el procesamiento de la fecha ingresada. Verifique el formato.";
                    LinkButtonConsultar.Enabled = true;
                    LinkButtonConsultar.Focus();
                    return;
                }
            }
            else
            {
                fecha = DateTime.Today;
            }
            DateTime FechaInicial = fecha.Date;
            DateTime FechaFinal = fecha.Date;
            // Midnight plus 23 hours, 59 minutes and 59 seconds gives the last whole second of the
            // same day, so the query covers the full day.
            FechaFinal = FechaFinal.AddHours(23);
            FechaFinal = FechaFinal.AddMinutes(59);
            FechaFinal = FechaFinal.AddSeconds(59);
            this.TraerMensajes(FechaInicial, FechaFinal);
        }

        protected void LinkButtonActualizar_Click(object sender, EventArgs e)
        {
            LabelMensaje.InnerText = "";
            LabelMensaje.Visible = false;
            // Queries today regardless of the date box, and leaves the box's text unchanged.
            DateTime hoy = DateTime.Today;
            DateTime FechaInicial = hoy.Date;
            DateTime FechaFinal = hoy.Date;
            FechaFinal = FechaFinal.AddHours(23);
            FechaFinal = FechaFinal.AddMinutes(59);
            FechaFinal = FechaFinal.AddSeconds(59);
            this.TraerMensajes(FechaInicial, FechaFinal);
        }

        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            string attachment = "attachment;filename=" + "Datos.xls";
            Response.Clear();
            // Output is buffered and cleared so that only the grid markup written below reaches
            // the client.
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";
            StringWriter sw = new StringWriter();
            HtmlTextWriter htw = new HtmlTextWriter(sw);
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";
            Response.AddHeader("Content-Disposition", attachment);
            // With paging off, calling the paging handler for page 0 rebinds every row for the
            // typed date before rendering.
            GridViewAutorizacionesRechazadas.AllowPaging = false;
            GridViewAutorizacionesRechazadas_PageIndexChanging(sender, new GridViewPageEventArgs(0));
            GridViewAutorizacionesRechazadas.GridLines = GridLines.Both;
            GridViewAutorizacionesRechazadas.HeaderStyle.Font.Bold = true;
            // Renders every row of the query, rebound above with paging off.
            GridViewAutorizacionesRechazadas.RenderControl(htw);
            Response.Write(sw.ToString());
            // Ends the response so the page's own markup is not appended after the grid.
            Response.End();
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            // Disabled while the query runs and enabled again on every exit path, including the
            // early returns.
            LinkButtonConsultar.Enabled = false;
            LabelMensaje.InnerText = "";
            LabelMensaje.Visible = false;
            DateTime fecha = DateTime.MinValue;
            if (TextBoxFecha.Text.Length > 0)
            {
                if (!DateTime.TryParse(TextBoxFecha.Text, out fecha))
                {
                    LabelMensaje.Visible = true;
                    LabelMensaje.InnerText = "Problemas con el procesamiento de la fecha ingresada. Verifique el formato.";
                    LinkButtonConsultar.Enabled = true;
                    LinkButtonConsultar.Focus();
                    return;
                }
            }
            else
            {
                // Unlike the paging handler, the consult button requires a date and does not fall
                // back to today.
                LabelMensaje.Visible = true;
                LabelMensaje.InnerText = "Debe ingresar la fecha de consulta.";
                LinkButtonConsultar.Enabled = true;
                LinkButtonConsultar.Focus();
                return;
            }
            DateTime FechaInicial = fecha.Date;
            DateTime FechaFinal = fecha.Date;
            FechaFinal = FechaFinal.AddHours(23);
            FechaFinal = FechaFinal.AddMinutes(59);
            FechaFinal = FechaFinal.AddSeconds(59);
            this.TraerMensajes(FechaInicial, FechaFinal);
            LinkButtonConsultar.Enabled = true;
            LinkButtonConsultar.Focus();
        }

        #region Paginas Evento
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!Page.IsPostBack)
            {
                Session["SessionSky"] = sessionSky;
                DateTime hoy = DateTime.Today;
                DateTime FechaFinal = hoy.Date;
                FechaFinal = FechaFinal.AddHours(23);
                FechaFinal = FechaFinal.AddMinutes(59);
                FechaFinal = FechaFinal.AddSeconds(59);
                // The date box gets today in year-month-day form, which the paging and consult
                // handlers parse back.
                TextBoxFecha.Text = hoy.ToString("yyyy-MM-dd");
                this.TraerMensajes(hoy, FechaFinal);
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// This empty override stops ASP.NET from throwing when the grid is rendered outside the
        /// server form during export.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
        #endregion
    }
}
