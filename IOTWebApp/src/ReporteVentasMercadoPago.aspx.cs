/*
 * Shows Mercado Pago sales of the session's station in a local RDLC report, for a date-time range
 * of at most 31 days. First load fills both date boxes with the current time. The click handler
 * defaults any empty box the same way, normalizes both values to whole seconds and checks the
 * span. It then fetches the DataSet through TraerReporte and binds its first table, with the
 * station name and both dates as report parameters.
 */
using Entidades;
using IOTControl;
using Microsoft.Reporting.WebForms;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class ReporteVentasMercadoPago : Page
    {
        //Globales
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            if (!IsPostBack)
            {
                //Inicializar FechaInicio y fecha fin con la fecha y hora actual
                TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            LabelMensaje.Text = "";

            string parametroEstacion = sessionSky.NombreEstacion;

            if (string.IsNullOrEmpty(TexBoxFechaIni.Value))
            {
                TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            if (string.IsNullOrEmpty(TexBoxFechaFin.Value))
            {
                TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }

            // DateTime.Parse throws on unreadable text. The strings built here serve both as the
            // query bounds, once converted back, and as the values shown in the report.
            DateTime pFecha = DateTime.Parse(TexBoxFechaIni.Value);
            string fechaInicial = pFecha.ToString("yyyy-MM-dd HH:mm:ss");
            DateTime pFechaF = DateTime.Parse(TexBoxFechaFin.Value);
            string fechaFinal = pFechaF.ToString("yyyy-MM-dd HH:mm:ss");

            TimeSpan diferencia = Convert.ToDateTime(fechaFinal) - Convert.ToDateTime(fechaInicial);

            // Days counts whole days only, so a span of 31 days and 23 hours still passes, while
            // 32 full days is rejected.
            if (diferencia.Days<=31)//mean la diferencia en días
            {
                //Llamar al SP
                DataSet dataSetReporte = TraerReporte(Convert.ToInt32(sessionSky.IdEstacion), Convert.ToDateTime(fechaInicial), Convert.ToDateTime(fechaFinal));
                // A failure in TraerReporte also yields no tables, so it shows the same no-results
                // message as an empty result.
                if (dataSetReporte.Tables.Count > 0)
                {
                    ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                    ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteVentasMercadoPago.rdlc");

                    ReportParameter parameter1 = new ReportParameter("ReportParameterEDS", parametroEstacion);
                    ReportParameter parameter2 = new ReportParameter("ReportParameterFechaInicial", fechaInicial);
                    ReportParameter parameter3 = new ReportParameter("ReportParameterFechaFinal", fechaFinal);


                    // Each name must match a parameter declared in ReporteVentasMercadoPago.rdlc.
                    ReportViewerPrincipal.LocalReport.SetParameters(parameter1);
                    ReportViewerPrincipal.LocalReport.SetParameters(parameter2);
                    ReportViewerPrincipal.LocalReport.SetParameters(parameter3);


                    ReportDataSource reportDataSource = new ReportDataSource("DataSetReporteVentasMercadoPago", dataSetReporte.Tables[0]);
                    // Clearing before adding leaves only this query's table bound to the viewer.
                    ReportViewerPrincipal.LocalReport.DataSources.Clear();

                    ReportViewerPrincipal.LocalReport.DataSources.Add(reportDataSource);
                    this.ReportViewerPrincipal.LocalReport.Refresh();
                }
                else
                {
                    LabelMensaje.Text = "No se han encontrado resultados para su consulta";
                }
            }
            else
            {
                LabelMensaje.Text = "El rango de fechas no puede ser superior a 31 días";
            }
            

        }

        private DataSet TraerReporte(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            try
            {
                ReporteBL reporteBl = new ReporteBL();
                DataSet dataSetReporte = reporteBl.TraerReporteVentasMercadoPago(idEstacion, fechaInicial, fechaFinal);
                return dataSetReporte;
            }
            catch (Exception ex)
            {
                // The exception is dropped, and the empty DataSet makes the caller report no
                // results.
                return new DataSet();
            }
        }
    }
}
