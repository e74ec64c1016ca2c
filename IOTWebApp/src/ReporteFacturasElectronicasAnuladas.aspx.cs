/*
 * Shows the annulled electronic invoices of the session's station in a local RDLC report, looked
 * up either by one invoice number or by a date-time range. Page_Load reloads the SessionSky object
 * from session state on every request, since the sessionSky field lives only for that request, and
 * on first load fills both date boxes with the current time. The click handler checks and
 * normalizes the inputs and fetches a DataSet through ReporteBL. An invoice number is looked up
 * directly and a range goes through TraerReporte; either DataSet then goes to GenerarReporte,
 * which binds its first table to the viewer.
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
    public partial class ReporteFacturasElectronicasAnuladas : Page
    {
        //Globales
        SessionSky sessionSky;        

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

            // Empty boxes fall back to the current time instead of failing, and the value is
            // written back into the box, so the user sees the bounds that were actually used.
            if (string.IsNullOrEmpty(TexBoxFechaIni.Value))
            {
                TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            if (string.IsNullOrEmpty(TexBoxFechaFin.Value))
            {
                TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }

            // Parsing and reformatting gives the report parameters one fixed layout in whole
            // seconds; for example, a time typed as 14:05 becomes 14:05:00. Text that
            // DateTime.Parse cannot read throws here, before any query runs.
            DateTime fecha = DateTime.Parse(TexBoxFechaIni.Value);
            string fechaInicial = fecha.ToString("yyyy-MM-dd HH:mm:ss");
            DateTime fechaF = DateTime.Parse(TexBoxFechaFin.Value);
            string fechaFinal = fechaF.ToString("yyyy-MM-dd HH:mm:ss");

            DataSet dataSetReporte;

            // A typed invoice number takes priority and ignores the date range; non-numeric text
            // shows a message.
            int numeroFactura;
            if (!string.IsNullOrEmpty(TextBoxNumeroFactura.Value) && !int.TryParse(TextBoxNumeroFactura.Value, out numeroFactura))
            {
                LabelMensaje.Text = "Número de factura no válido";
                return;
            }
            if (!string.IsNullOrEmpty(TextBoxNumeroFactura.Value))
            {
                
                ReporteBL reporteBl = new ReporteBL();               
                // The TryParse check above has already accepted this text, so Convert.ToInt32 gets
                // a valid number; the date strings are still handed on even though this lookup
                // ignores them.
                dataSetReporte = reporteBl.TraerReporteFacturasElectronicasAnuladas(sessionSky.IdEstacion, Convert.ToInt32(TextBoxNumeroFactura.Value));
                GenerarReporte(fechaInicial, fechaFinal, dataSetReporte);
                

            }
            else
            {
                // Converting the normalized strings back drops any fractional seconds, so the
                // query uses the same whole-second bounds that the user sees.
                DateTime pFechaInicial = Convert.ToDateTime(fechaInicial);
                DateTime pFechaFinal = Convert.ToDateTime(fechaFinal);
                dataSetReporte = TraerReporte(pFechaInicial, pFechaFinal);
                if (dataSetReporte.Tables.Count > 0)
                    GenerarReporte(fechaInicial, fechaFinal, dataSetReporte);

            }

        }

        /// <summary>
        /// Binds the first table to the report's data set name; that name must match the one
        /// declared in the rdlc file. An empty DataSet from TraerReporte is not passed here.
        /// </summary>
        private void GenerarReporte(string parameterFechaInicial, string parameterFechaFinal, DataSet dataSetReporte)
        {
            ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
            ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteFacturaAnulada.rdlc");

            ReportParameter parameter1 = new ReportParameter("ReportParameterFechaInicial", parameterFechaInicial);
            ReportParameter parameter2 = new ReportParameter("ReportParameterFechaFinal", parameterFechaFinal);
            

            ReportDataSource reportDataSource = new ReportDataSource("DataSetFacturasAnuladas", dataSetReporte.Tables[0]);
            // Clearing first leaves exactly one data source bound, so an earlier query's table on
            // the same viewer is replaced rather than added to.
            ReportViewerPrincipal.LocalReport.DataSources.Clear();
            
            ReportViewerPrincipal.LocalReport.DataSources.Add(reportDataSource);
            // Refresh makes the viewer render again with the newly bound table.
            this.ReportViewerPrincipal.LocalReport.Refresh();
        }

        /// <summary>
        /// Any failure in the data layer shows its message and yields an empty DataSet with no
        /// tables, so no report is generated.
        /// </summary>
        private DataSet TraerReporte(DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                ReporteBL reporteBl = new ReporteBL();
                DataSet dataSetReporte = reporteBl.TraerReporteFacturasElectronicasAnuladas(sessionSky.IdEstacion, fechaInicio, fechaFin);
                return dataSetReporte;
            }
            catch (Exception ex)
            {
                LabelMensaje.Text = ex.Message;
                return new DataSet();
            }


        }
    }
}
