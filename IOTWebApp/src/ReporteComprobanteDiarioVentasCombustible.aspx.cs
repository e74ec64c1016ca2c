/*
 * Builds the daily sales receipt report for fuel at the session's station, from a date range
 * entered in two text inputs, and shows it in a local ReportViewer. Page_Load puts the current
 * time in both inputs on the first request. LinkButtonConsultar_Click parses the inputs and limits
 * the span. It then loads a DataSet from ReporteBL through TraerReporte and binds its tables and
 * three parameters to ReporteComprobanteDiarioVentasCombustible.rdlc. A failed query turns into an
 * empty DataSet, which the click reports as no results.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Entidades;
using IOTControl;

using Microsoft.Reporting.WebForms;
using System.Data;

namespace IOTWebApp
{
    public partial class ReporteComprobanteDiarioVentasCombustible : System.Web.UI.Page
    {
        SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Loaded on every request because the click handler needs the station id and name.
            sessionSky = (SessionSky)Session["SessionSky"];

            if (!IsPostBack)
            {
                // Both inputs default to now, so an unedited query spans zero days.
                TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            LabelMensaje.Text = "";
            string estacion = sessionSky.NombreEstacion;


            // A cleared input falls back to the current time instead of reaching the parse below
            // empty.
            if (string.IsNullOrEmpty(TexBoxFechaIni.Value))
            {
                TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            if (string.IsNullOrEmpty(TexBoxFechaFin.Value))
            {
                TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            // DateTime.Parse follows the server culture and throws FormatException on unreadable
            // text. The result is reformatted into one fixed pattern, used both as report
            // parameter text and, parsed back, for the query.
            string fechaInicialTexto = DateTime.Parse(TexBoxFechaIni.Value).ToString("yyyy-MM-dd HH:mm:ss");
            string fechaFinalTexto = DateTime.Parse(TexBoxFechaFin.Value).ToString("yyyy-MM-dd HH:mm:ss");

            // Days is the whole-day part of the difference, so 90 days and 20 hours counts as 90
            // and is accepted while 91 days is refused. A start later than the end yields a
            // negative value and is accepted too.
            if ((Convert.ToDateTime(fechaFinalTexto) - Convert.ToDateTime(fechaInicialTexto)).Days <= 90)
            {

                DataSet ds = TraerReporte(sessionSky.IdEstacion, Convert.ToDateTime(fechaInicialTexto), Convert.ToDateTime(fechaFinalTexto));

                // A DataSet with no tables, as TraerReporte returns on error, shows the no-results
                // message; otherwise tables 0 to 6 must all exist for the bindings below.
                if (ds.Tables.Count > 0)
                {
                    // Local processing renders the RDLC file on the web server from the data
                    // supplied here.
                    ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                    ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteComprobanteDiarioVentasCombustible.rdlc");

                    // These names must match the parameters declared in the RDLC; the dates are
                    // sent as the formatted strings.
                    ReportParameter parameterFechaInicio = new ReportParameter("ReportParameterFechaInicio", fechaInicialTexto);

                    ReportParameter parameterFechaFin = new ReportParameter("ReportParameterFechaFin", fechaFinalTexto);

                    ReportParameter parameterEstacion = new ReportParameter("ReportParameterEDS", estacion);
                    ReportViewerPrincipal.LocalReport.SetParameters(parameterEstacion);

                    ReportViewerPrincipal.LocalReport.SetParameters(parameterFechaInicio);
                    ReportViewerPrincipal.LocalReport.SetParameters(parameterFechaFin);

                    // The names must match the RDLC datasets, and the order of tables from
                    // ReporteBL decides which table fills each one.
                    ReportDataSource datasetReporteDatosEstacion = new ReportDataSource("DataSetReporteDatosEstacion", ds.Tables[0]);
                    ReportDataSource datasetReporteTransaccionesTerminal = new ReportDataSource("DataSetReporteTransaccionesTerminal", ds.Tables[1]);
                    ReportDataSource datasetReporteNumeroTransacciones = new ReportDataSource("DataSetReporteNumeroTransacciones", ds.Tables[2]);
                    ReportDataSource datasetReporteResumenProducto = new ReportDataSource("DataSetReporteResumenProducto", ds.Tables[3]);
                    ReportDataSource datasetReporteFormaPago = new ReportDataSource("DataSetReporteFormaPago", ds.Tables[4]);
                    ReportDataSource datasetReporteVentasGrabadas = new ReportDataSource("DataSetReporteVentasGrabadas", ds.Tables[5]);
                    ReportDataSource datasetReporteVentasExcentas = new ReportDataSource("DataSetReporteVentasExcentas", ds.Tables[6]);


                    // Removing earlier sources first keeps a repeated query from adding the same
                    // names again.
                    ReportViewerPrincipal.LocalReport.DataSources.Clear();



                    ReportViewerPrincipal.LocalReport.DataSources.Add(datasetReporteDatosEstacion);
                    ReportViewerPrincipal.LocalReport.DataSources.Add(datasetReporteTransaccionesTerminal);
                    ReportViewerPrincipal.LocalReport.DataSources.Add(datasetReporteNumeroTransacciones);
                    ReportViewerPrincipal.LocalReport.DataSources.Add(datasetReporteResumenProducto);
                    ReportViewerPrincipal.LocalReport.DataSources.Add(datasetReporteFormaPago);
                    ReportViewerPrincipal.LocalReport.DataSources.Add(datasetReporteVentasGrabadas);
                    ReportViewerPrincipal.LocalReport.DataSources.Add(datasetReporteVentasExcentas);
                    

                    // Refresh re-renders the viewer with the parameters and data just set.
                    ReportViewerPrincipal.LocalReport.Refresh();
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

        /// <summary>
        /// Each call creates its own ReporteBL. Any exception becomes an empty DataSet, which the
        /// caller shows as no results.
        /// </summary>
        private DataSet TraerReporte(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            try
            {
                ReporteBL reporteBL = new ReporteBL();
                return reporteBL.TraerReporteComprobanteDiarioVentasCombustible(idEstacion, fechaInicial, fechaFinal);
            }
            catch (Exception ex)
            {
                return new DataSet();

            }
        }
    }

}
