/*
 * Shows the station's voided invoices, either for one invoice number or for a date-time range.
 * Both date inputs default to now and are refilled with now if left empty. They are normalized to
 * yyyy-MM-dd HH:mm:ss before querying, and the result's first table is rendered through a local
 * .rdlc.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Entidades;
using IOTControl;
using Microsoft.Reporting.WebForms;

namespace IOTWebApp
{
    public partial class ReporteFacturasAnuladas : Page
    {
        SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!IsPostBack)
            {
                TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        /// <summary>
        /// Binds Tables[0] to the dataset "DataSetFacturasAnuladas" of ReporteFacturaAnulada.rdlc
        /// and refreshes, so the DataSet passed in must hold at least one table.
        /// </summary>
        private void GenerarReporte(string parameterFechaInicial, string parameterFechaFinal, DataSet dataSetReporte)
        {
            ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
            ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteFacturaAnulada.rdlc");
            ReportParameter rptParameterFechaInicial = new ReportParameter("ReportParameterFechaInicial", parameterFechaInicial);
            ReportParameter rptParameterFechaFinal = new ReportParameter("ReportParameterFechaFinal", parameterFechaFinal);
            ReportDataSource datasource = new ReportDataSource("DataSetFacturasAnuladas", dataSetReporte.Tables[0]);
            ReportViewerPrincipal.LocalReport.DataSources.Clear();
            ReportViewerPrincipal.LocalReport.DataSources.Add(datasource);
            ReportViewerPrincipal.LocalReport.Refresh();
        }
        /// <summary>
        /// On failure the exception message is put in LabelMensaje and an empty DataSet is
        /// returned, so LinkButtonConsultar_Click skips the report and the message stays visible.
        /// </summary>
        private DataSet TraerReporte(DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                return new ReporteBL().TraerReporteFacturasAnuladas(sessionSky.IdEstacion, fechaInicio, fechaFin);
            }
            catch (Exception ex)
            {
                LabelMensaje.Text = ex.Message;
                return new DataSet();
            }
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            LabelMensaje.Text = "";
            // Refilling an empty input with the current time means that leaving both empty queries
            // the single instant from now to now.
            if (string.IsNullOrEmpty(TexBoxFechaIni.Value))
            {
                TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            if (string.IsNullOrEmpty(TexBoxFechaFin.Value))
            {
                TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            // Parsing and reformatting gives both bounds the form yyyy-MM-dd HH:mm:ss whatever
            // format the input used; text DateTime.Parse cannot read throws here.
            DateTime dt1 = DateTime.Parse(TexBoxFechaIni.Value);
            string parameterFechaInicial = dt1.ToString("yyyy-MM-dd HH:mm:ss");
            DateTime dt2 = DateTime.Parse(TexBoxFechaFin.Value);
            string parameterFechaFinal = dt2.ToString("yyyy-MM-dd HH:mm:ss");
            // An invoice number takes precedence over the date range. This query is not wrapped by
            // TraerReporte, so its exceptions reach the page; a non-numeric number shows a message.
            int numeroFactura;
            if (!string.IsNullOrEmpty(TextBoxNumeroFactura.Value) && !int.TryParse(TextBoxNumeroFactura.Value, out numeroFactura))
            {
                LabelMensaje.Text = "Número de factura no válido";
                return;
            }
            if (!string.IsNullOrEmpty(TextBoxNumeroFactura.Value))
            {
                DataSet dataSetReporte = new ReporteBL().TraerReporteFacturasAnuladas(sessionSky.IdEstacion, Convert.ToInt32(TextBoxNumeroFactura.Value));
                GenerarReporte(parameterFechaInicial, parameterFechaFinal, dataSetReporte);
            }
            else
            {
                DataSet dataSetReporte = TraerReporte(Convert.ToDateTime(parameterFechaInicial), Convert.ToDateTime(parameterFechaFinal));
                // Without tables the viewer keeps its previous content, and LabelMensaje holds the
                // error text set by TraerReporte or stays empty.
                if (dataSetReporte.Tables.Count > 0)
                    GenerarReporte(parameterFechaInicial, parameterFechaFinal, dataSetReporte);
            }
        }
    }
}
