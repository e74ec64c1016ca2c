/*
 * Builds the calibrations report for the station held in the session over a whole-day date range.
 * Page_Load reads the session object on every request, and on the first visit it fills both date
 * boxes with today. When the query button is clicked, the two dates are widened to cover full days
 * and the data is fetched through ReporteBL. If the fetch returns at least one table, the local
 * ReportViewer is loaded with the report file, three text parameters and one data source.
 * Otherwise the page shows a no-results message.
 */
using AjaxControlToolkit;
using Entidades;
using IOTControl;
using Microsoft.Reporting.WebForms;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace IOTWebApp
{
    public partial class ReporteCalibraciones : System.Web.UI.Page
    {
        private DateTime fechaInicial;
        private DateTime fechaFinal;

        /// <summary>
        /// Copied from the session on every Page_Load. The click handler can use it because
        /// Page_Load always runs before postback events on the same request.
        /// </summary>
        private int idEstacionGlobal;

        private ReporteBL reporteBL;
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            // A new Page instance is created for each request, so the session object has to be
            // read again on every load, postbacks included.
            sessionSky = (SessionSky)Session["SessionSky"];
            idEstacionGlobal = sessionSky.IdEstacion;

            if (!IsPostBack)
            {
                // Filled only on the first visit, so the dates a user picked are not reset on
                // later postbacks.
                fechaInicial = fechaFinal = DateTime.Now;

                //mostrarse en los textos del calendario
                TextBoxFechaInicial.Text = fechaInicial.ToString("yyyy-MM-dd");
                TextBoxFechaFinal.Text = fechaFinal.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// Any exception from the business layer is swallowed and an empty DataSet is returned. A
        /// failure therefore reaches the caller as the same zero-table result as "no data".
        /// </summary>
        private DataSet TraerReporte(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            DataSet resultadoDataSet;
            try
            {
                ReporteBL reporteBL = new ReporteBL();
                resultadoDataSet = reporteBL.TraerReporteCalibraciones(idEstacion, fechaInicial, fechaFinal);
                return resultadoDataSet;
            }
            catch (Exception)
            {
                return resultadoDataSet = new DataSet();
            }
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            LabelMensaje.Text = "";

            string nombreEstacion = sessionSky.NombreEstacion;

            // Turns the picked days into an inclusive range. Choosing the same day in both boxes
            // gives midnight through 23:59:59 of that day.
            string fechaInicioString = TextBoxFechaInicial.Text + " " + "00:00:00";
            string fechaFinString = TextBoxFechaFinal.Text + " " + "23:59:59";

  

            DataSet resultadoDataSet = new DataSet();
            resultadoDataSet = TraerReporte(idEstacionGlobal, Convert.ToDateTime(fechaInicioString), Convert.ToDateTime(fechaFinString));

            // Zero tables covers both "no data" and a failed fetch in TraerReporte.
            if (resultadoDataSet.Tables.Count > 0)
            {
                ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteCalibraciones.rdlc");

                // Each parameter name must match one declared in the .rdlc file. The date
                // parameters receive the widened strings, not the raw box text.
                ReportParameter rp = new ReportParameter("ReportParameterEDS", nombreEstacion);
                ReportParameter rp3 = new ReportParameter("ReportParameterFechaInicial", fechaInicioString);
                ReportParameter rp4 = new ReportParameter("ReportParameterFechaFinal", fechaFinString);

                ReportViewerPrincipal.LocalReport.SetParameters(rp);
                ReportViewerPrincipal.LocalReport.SetParameters(rp3);
                ReportViewerPrincipal.LocalReport.SetParameters(rp4);


                // "DataSetReporteCalibraciones" must match the dataset name inside the .rdlc for
                // the table to bind.
                ReportDataSource rds = new ReportDataSource("DataSetReporteCalibraciones", resultadoDataSet.Tables[0]);

                // Clearing first means a repeated query replaces the viewer's data source instead
                // of adding another one.
                ReportViewerPrincipal.LocalReport.DataSources.Clear();
                ReportViewerPrincipal.LocalReport.DataSources.Add(rds);

                ReportViewerPrincipal.LocalReport.Refresh();
            }
            else
            {
                LabelMensaje.Text = "No se han encontrado resultados para su consulta";
            }
        }
    }
}
