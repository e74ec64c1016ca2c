/*
 * Shows a fuel sales detail report for the session's station over a user-chosen date and time
 * range of at most 31 days. Page_Load reads the SessionSky object from session state and, on first
 * load, fills both range boxes with the current time. The click handler fills any empty box,
 * checks the span, gets the data from ReporteBL through TraerReporte, and hands the first table
 * and three parameters to a locally processed RDLC report in the ReportViewer.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using Entidades;
using IOTControl;
using Microsoft.Reporting.WebForms;

namespace IOTWebApp
{
    public class ReporteDetalleVentasCombustible : System.Web.UI.Page
    {
        private SessionSky sessionSky;

        protected System.Web.UI.HtmlControls.HtmlInputText TexBoxFechaIni;
        protected System.Web.UI.HtmlControls.HtmlInputText TexBoxFechaFin;
        protected System.Web.UI.WebControls.LinkButton LinkButtonConsultar;
        protected System.Web.UI.WebControls.Label LabelMensaje;
        protected Microsoft.Reporting.WebForms.ReportViewer ReportViewerPrincipal;

        protected void Page_Load(object sender, EventArgs e)
        {
            // This is read on every request, postbacks included, because the click handler needs
            // the station id and name from it; SessionSky must already be stored under this key.
            sessionSky = (SessionSky)Session["SessionSky"];

            if (!this.IsPostBack)
            {
                this.TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                this.TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            this.LabelMensaje.Text = "";
            string nombreEDS = this.sessionSky.NombreEstacion;

            if (String.IsNullOrEmpty(this.TexBoxFechaIni.Value))
            {
                this.TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }

            if (String.IsNullOrEmpty(this.TexBoxFechaFin.Value))
            {
                this.TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }

            // Parsing and reformatting turns any text DateTime.Parse accepts into the fixed
            // yyyy-MM-dd HH:mm:ss form that the report parameters show; text it cannot parse
            // throws here.
            DateTime dateTimeFechaInicial = DateTime.Parse(this.TexBoxFechaIni.Value);
            string fechaInicial = dateTimeFechaInicial.ToString("yyyy-MM-dd HH:mm:ss");
            DateTime dateTimeFechaFinal = DateTime.Parse(this.TexBoxFechaFin.Value);
            string fechaFinal = dateTimeFechaFinal.ToString("yyyy-MM-dd HH:mm:ss");

            TimeSpan datTimeSpan = Convert.ToDateTime(fechaFinal) - Convert.ToDateTime(fechaInicial);

            // Days counts whole days only, so 31 days and 23 hours gives 31 and is accepted, while
            // 32 days is refused.
            if (datTimeSpan.Days <= 31)
            {
                DataSet dataSetReporte = TraerReporte(this.sessionSky.IdEstacion, Convert.ToDateTime(fechaInicial), Convert.ToDateTime(fechaFinal));

                // TraerReporte returns an empty DataSet on any failure, so a query error ends up
                // as the no-results message.
                if (dataSetReporte.Tables.Count > 0)
                {
                    this.ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                    this.ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteDetalleVentasCombustible.rdlc");

                    ReportParameter reportParameterNombreEDS = new ReportParameter("ReportParameterEDS", nombreEDS);
                    ReportParameter reportParameterFechaInicial = new ReportParameter("ReportParameterFechaInicial", fechaInicial);
                    ReportParameter reportParameterFechaFinal = new ReportParameter("ReportParameterFechaFinal", fechaFinal);

                    this.ReportViewerPrincipal.LocalReport.SetParameters(reportParameterNombreEDS);
                    this.ReportViewerPrincipal.LocalReport.SetParameters(reportParameterFechaInicial);
                    this.ReportViewerPrincipal.LocalReport.SetParameters(reportParameterFechaFinal);

                    // This name must match the dataset declared in the RDLC file, and the sources
                    // are cleared first so that repeated queries do not stack tables.
                    ReportDataSource dataSource = new ReportDataSource("DataSetReporteDetalleVentasCombustible", dataSetReporte.Tables[0]);

                    this.ReportViewerPrincipal.LocalReport.DataSources.Clear();
                    this.ReportViewerPrincipal.LocalReport.DataSources.Add(dataSource);
                    this.ReportViewerPrincipal.LocalReport.Refresh();
                }
                else
                {
                    this.LabelMensaje.Text = "No se han encontrado resultados para su consulta";
                }
            }
            else
            {
                this.LabelMensaje.Text = "El rango de fechas no puede ser superior a 31 días";
            }
        }

        /// <summary>
        /// Creates a new ReporteBL on each call and turns any exception into an empty DataSet,
        /// which callers read as no results.
        /// </summary>
        private DataSet TraerReporte(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            try
            {
                ReporteBL reporteBL = new ReporteBL();

                return reporteBL.TraerReporteDetalleVentasCombustible(idEstacion, fechaInicial, fechaFinal);
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }
    }
}
