/*
 * Shows a sales summary for the session's station over a date-time range typed into two HTML
 * inputs. The page needs a session with the RFULL module and otherwise redirects to LogOut.aspx. A
 * query fills empty inputs with the current moment and normalizes both values to yyyy-MM-dd
 * HH:mm:ss. It then binds the three tables from ReporteBL to a local RDLC report, with the station
 * name and both dates as parameters.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IOTControl;
using Entidades;
using Microsoft.Reporting.WebForms;
using System.Data;

namespace IOTWebApp
{
    public partial class ReporteResumenVentasEDS : System.Web.UI.Page
    {
      
        /// <summary>
        /// Set on every load and read again by the click handler.
        /// </summary>
        private SessionSky sessionSky;
        #region Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // The null test comes first, so a missing session redirects instead of failing on
            // ModulosEstacion; Response.Redirect(string) ends the response.
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("RFULL"))
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!IsPostBack)
            {          
               // Both inputs get the same instant, so the default range has zero length until
               // edited.
               TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
               TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        #endregion
        #region Metodos


        /// <summary>
        /// Any exception from the business layer becomes an empty DataSet with zero tables.
        /// </summary>
        private DataSet TraerReporte(int idEstacion, DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                ReporteBL reporteBL = new ReporteBL();
                return reporteBL.TraerReporteResumenVentasEDS(idEstacion,fechaInicio, fechaFin);
            }
            catch (Exception)
            {
                return new DataSet();
            }

        }

        #endregion
        #region Eventos
        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            LabelMensaje.Text = "";

            String variableENtorno = sessionSky.NombreEstacion;
            // An empty input is replaced with the current moment and written back so the user sees
            // the value that was queried.
            if (String.IsNullOrEmpty(TexBoxFechaIni.Value))
            {
                TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            if (String.IsNullOrEmpty(TexBoxFechaFin.Value))
            {
                TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            // DateTime.Parse follows the server culture and throws FormatException on unreadable
            // text.
            DateTime myDateTime = DateTime.Parse(TexBoxFechaIni.Value);

            // Formatting and converting back drops fractional seconds, so the query and the
            // printed parameters use the same whole-second values.
            string fechaInicio = myDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            DateTime myDateTime2 = DateTime.Parse(TexBoxFechaFin.Value);

            string fechaFin = myDateTime2.ToString("yyyy-MM-dd HH:mm:ss");
            // The station id is read straight from the session rather than from a page field.
            DataSet dsReporte = TraerReporte(sessionSky.IdEstacion, Convert.ToDateTime(fechaInicio), Convert.ToDateTime(fechaFin));
            // The bindings index Tables[0] to Tables[2], so a non-empty result needs at least
            // three tables.
            if (dsReporte.Tables.Count > 0)
            {

                ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteResumenVentasEDS.rdlc");


                ReportParameter parameter1 = new ReportParameter("ReportParameterEDS", variableENtorno);
                ReportParameter parameter2 = new ReportParameter("ReportParameterFechaInicio", fechaInicio);
                ReportParameter parameter3 = new ReportParameter("ReportParameterFechaFin", fechaFin);
                ReportViewerPrincipal.LocalReport.SetParameters(parameter1);
                ReportViewerPrincipal.LocalReport.SetParameters(parameter2);
                ReportViewerPrincipal.LocalReport.SetParameters(parameter3);

                // Table positions map in order to these RDLC dataset names.
                ReportDataSource ds1 = new ReportDataSource("DataSetVentasFormaPago", dsReporte.Tables[0]);
                ReportDataSource ds2 = new ReportDataSource("DataSetVentasCliente", dsReporte.Tables[1]);
                ReportDataSource ds3 = new ReportDataSource("DataSetVentasProducto", dsReporte.Tables[2]);
                // Clearing first keeps an earlier query's data sources off the viewer.
                ReportViewerPrincipal.LocalReport.DataSources.Clear();

                ReportViewerPrincipal.LocalReport.DataSources.Add(ds1);
                ReportViewerPrincipal.LocalReport.DataSources.Add(ds2);
                ReportViewerPrincipal.LocalReport.DataSources.Add(ds3);
                
                
                
                ReportViewerPrincipal.LocalReport.Refresh();
            }
            else
            {
                // Shown when the fetch failed or returned no tables.
                LabelMensaje.Text = "No se han encontrado resultados para su consulta";            
            }
        }

        #endregion


    }
}
