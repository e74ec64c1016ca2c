/*
 * Shows an electronic readings report for the session's station over a date-time range typed into
 * two HTML inputs. Both inputs start at the current moment, and on query any empty input is
 * refilled the same way. Both values are parsed, normalized to yyyy-MM-dd HH:mm:ss and passed
 * through ReporteBL. A non-empty result is bound as one table to a local RDLC report, with the
 * station name and the two normalized dates as parameters.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IOTControl;
using Entidades;
using Microsoft.Reporting.WebForms;
using System.Data;

namespace IOTWebApp
{
    public partial class ReporteLecturasElectronicas : System.Web.UI.Page
    {
        #region Atributos
        private DateTime fechaFiltro;
        /// <summary>
        /// Copied from the session on every load so the click handler can use it.
        /// </summary>
        private int idEstacionGlobal;
        private ReporteBL reporteBL;

        private SessionSky sessionSky;
        #endregion
        #region Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {
            // Read on every request so the click handler, which runs after Page_Load, has it.
            sessionSky = (SessionSky)Session["SessionSky"];
            idEstacionGlobal = sessionSky.IdEstacion;

            if (!IsPostBack)
            {          
               // Both inputs get the same instant, so the default range has zero length until the
               // user edits one.
               TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
               TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        #endregion
        #region Metodos


        /// <summary>
        /// Any exception becomes an empty DataSet, which the caller reports as no results.
        /// </summary>
        private DataSet TraerReporte(int idEstacion,DateTime fechaInicio,DateTime fechaFin)
        {
            try
            {
                ReporteBL reporteBL = new ReporteBL();
                return reporteBL.TraerReporteLecturasElectronicas(idEstacion,fechaInicio, fechaFin);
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
            // An empty input is replaced with the current moment and written back, so the user
            // sees the value that was used.
            if (String.IsNullOrEmpty(TexBoxFechaIni.Value))
            {
                TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            if (String.IsNullOrEmpty(TexBoxFechaFin.Value))
            {
                TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            // DateTime.Parse follows the server's current culture and throws FormatException on
            // text it cannot read.
            DateTime myDateTime = DateTime.Parse(TexBoxFechaIni.Value);

            // Normalizing to whole seconds fills in missing parts; a time typed without seconds
            // gains :00.
            string fechaInicio = myDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            DateTime myDateTime2 = DateTime.Parse(TexBoxFechaFin.Value);

            string fechaFin = myDateTime2.ToString("yyyy-MM-dd HH:mm:ss");
            // The strings are converted back for the query and also become the report parameters,
            // so the printed range matches the queried one to the second.
            DataSet dsReporte = TraerReporte(idEstacionGlobal, Convert.ToDateTime(fechaInicio), Convert.ToDateTime(fechaFin));
            // Only Tables[0] is bound, so one table is enough.
            if (dsReporte.Tables.Count > 0)
            {

                ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteLecturasElectronicas.rdlc");


                ReportParameter parameter1 = new ReportParameter("ReportParameterEDS", variableENtorno);
                ReportParameter parameter2 = new ReportParameter("ReportParameterFechaInicio", fechaInicio);
                ReportParameter parameter3 = new ReportParameter("ReportParameterFechaFin", fechaFin);
                ReportViewerPrincipal.LocalReport.SetParameters(parameter1);
                ReportViewerPrincipal.LocalReport.SetParameters(parameter2);
                ReportViewerPrincipal.LocalReport.SetParameters(parameter3);

                ReportDataSource ds1 = new ReportDataSource("DataSetReporteLecturasElectronicas", dsReporte.Tables[0]);
                // Clearing first keeps an earlier query's data source from staying on the viewer.
                ReportViewerPrincipal.LocalReport.DataSources.Clear();

                ReportViewerPrincipal.LocalReport.DataSources.Add(ds1);


                ReportViewerPrincipal.LocalReport.Refresh();
            }
            else
            {
                LabelMensaje.Text = "No se han encontrado resultados para su consulta";            
            }
        }

        #endregion

    }
}
