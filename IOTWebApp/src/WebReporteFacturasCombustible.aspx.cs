/*
 * Renders a local RDLC report of fuel invoices for the station held in the session, either for one
 * invoice number or for a date range. Page_Load reads the session object on every request and
 * fills both date boxes with the current time on the first visit. The click handler normalizes the
 * dates, chooses the query, and passes the resulting DataSet to GenerarReporte, which binds its
 * first table to the viewer. TraerReporte wraps the range query so that a failure shows its
 * message instead of propagating.
 */
using Entidades;
using IOTControl;
using IOTWebApp;
using Microsoft.Reporting.WebForms;
using System;

namespace IOTWebApp
{
    public class WebReporteFacturasCombustible : System.Web.UI.Page
    {
        /// <summary>
        /// Read again from the "SessionSky" session entry on every request, because page instances
        /// don't survive postbacks; its IdEstacion scopes both queries.
        /// </summary>
        private SessionSky sessionSky;

        protected System.Web.UI.HtmlControls.HtmlInputText TexBoxFechaIni;
        protected System.Web.UI.HtmlControls.HtmlInputText TexBoxFechaFin;
        protected System.Web.UI.HtmlControls.HtmlInputText TextBoxNumeroFactura;
        protected System.Web.UI.WebControls.LinkButton LinkButtonConsultar;
        protected System.Web.UI.WebControls.Label LabelMensaje;
        protected ReportViewer ReportViewerPrincipal;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // Runs only on the first load, so dates the user typed are not overwritten on
            // postback.
            if (!IsPostBack)
            {
                TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            LabelMensaje.Text = "";
            ReporteBL vlReporte = new ReporteBL();

             
            // Blank boxes fall back to the current time, so DateTime.Parse below always receives
            // text.
            if (String.IsNullOrEmpty(this.TexBoxFechaIni.Value))
            {
                this.TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }

            if (String.IsNullOrEmpty(this.TexBoxFechaFin.Value))
            {
                this.TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }

            // Parsing and then reformatting turns whatever the user typed into the same yyyy-MM-dd
            // HH:mm:ss form used for both the query and the report.
            DateTime vlFechaInicioGlobal = DateTime.Parse(this.TexBoxFechaIni.Value);
            string vlFechaInicioGlobalString = vlFechaInicioGlobal.ToString("yyyy-MM-dd HH:mm:ss");

            DateTime vlFechaFinGlobal = DateTime.Parse(this.TexBoxFechaFin.Value);
            string vlFechaFinGlobalString = vlFechaFinGlobal.ToString("yyyy-MM-dd HH:mm:ss");

            System.Data.DataSet vlDataSetReporte;

            // A typed invoice number takes priority and the date range is ignored for the query;
            // the dates are still passed to the report as labels. Non-numeric text shows a
            // message.
            int numeroFactura;
            // An empty box skips this check, while text such as 12a, or a number outside int
            // range, fails TryParse and stops before any query runs.
            if (!String.IsNullOrEmpty(TextBoxNumeroFactura.Value) && !int.TryParse(TextBoxNumeroFactura.Value, out numeroFactura))
            {
                LabelMensaje.Text = "Número de factura no válido";
                return;
            }
            if (!String.IsNullOrEmpty(TextBoxNumeroFactura.Value))
            { 
                // Uses the integer overload of TraerFacturasCombustible, which filters by invoice
                // number within the session's station.
                vlDataSetReporte = vlReporte.TraerFacturasCombustible(sessionSky.IdEstacion,
                                                                      Convert.ToInt32(TextBoxNumeroFactura.Value));
                GenerarReporte(vlFechaInicioGlobalString,
                               vlFechaFinGlobalString,
                               vlDataSetReporte);
            }
            else
            {
                vlDataSetReporte = TraerReporte(Convert.ToDateTime(vlFechaInicioGlobalString),
                                                Convert.ToDateTime(vlFechaFinGlobalString));
                // An empty DataSet returned by a failed TraerReporte has no tables, so the viewer
                // is left unchanged and the error message stays in LabelMensaje.
                if (vlDataSetReporte.Tables.Count > 0)
                    GenerarReporte(vlFechaInicioGlobalString,
                                   vlFechaFinGlobalString,
                                   vlDataSetReporte);
            }
           
        }


        private void GenerarReporte(string parameterFechaInicial,
                                    string parameterFechaFinal,
                                    System.Data.DataSet dataSetReporte)
        {
            // In local mode the viewer renders the .rdlc file itself from the supplied data rather
            // than asking a report server.
            ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
            ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteFacturasCombustible.rdlc");

            var parameterReportFechaInicial = new ReportParameter("ReportParameterFechaInicial",parameterFechaInicial);
            var parameterReportFechaFinal = new ReportParameter("ReportParameterFechaFinal", parameterFechaFinal);

            // The name must match the dataset name declared in the .rdlc, and only the first table
            // of the DataSet is bound.
            Microsoft.Reporting.WebForms.ReportDataSource vlReportDataSource = new Microsoft.Reporting.WebForms.ReportDataSource("DataSetFacturasCombustible", dataSetReporte.Tables[0]);
            // Clearing first keeps repeated clicks from stacking data sources on the same viewer.
            ReportViewerPrincipal.LocalReport.DataSources.Clear();
            ReportViewerPrincipal.LocalReport.DataSources.Add(vlReportDataSource);
            ReportViewerPrincipal.LocalReport.Refresh();

        }

        private System.Data.DataSet TraerReporte(DateTime fechaInicio,
                                                 DateTime fechaFin)
        { 
            try
            {
                ReporteBL vlReporte = new ReporteBL();
                var vlDataSetReporte = vlReporte.TraerFacturasCombustible(sessionSky.IdEstacion,
                                                                          fechaInicio,
                                                                          fechaFin);
                return vlDataSetReporte;
            }
            catch (Exception ex)
            {
                // The exception text is shown to the user, and the empty DataSet signals the
                // failure to the caller through its zero table count.
                LabelMensaje.Text = ex.Message;
                return new System.Data.DataSet();
            }
        }
    }
}
