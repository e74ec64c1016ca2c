/*
 * Shows the electronic invoices of the session's station per shift in a local RDLC report, and can
 * export the loaded report as an Excel file. The click handler follows the same flow as the
 * annulled-invoice page: empty date boxes default to now, an invoice number overrides the range,
 * and the DataSet from ReporteBL reaches GenerarReporte. Here TraerReporte signals a data-layer
 * failure with null instead of an empty DataSet. Export renders whatever report the viewer
 * currently holds.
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
    public partial class ReporteFacturasElectronicasTurno : Page
    {
        //Globales
        SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            // No default dates are set on first load; the click handler fills any empty box with
            // the current time.
            sessionSky = (SessionSky)Session["SessionSky"];
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            LabelMensaje.Text = "";

            if (string.IsNullOrEmpty(TexBoxFechaIni.Value))
            {
                TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            if (string.IsNullOrEmpty(TexBoxFechaFin.Value))
            {
                TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }

            // DateTime.Parse throws on text it cannot read; a readable value is reformatted to
            // whole seconds in the layout passed on to the report.
            DateTime fecha = DateTime.Parse(TexBoxFechaIni.Value);
            string fechaInicial = fecha.ToString("yyyy-MM-dd HH:mm:ss");
            DateTime fechaF = DateTime.Parse(TexBoxFechaFin.Value);
            string fechaFinal = fechaF.ToString("yyyy-MM-dd HH:mm:ss");

            DataSet dataSetReporte;            

            // A typed invoice number takes priority over the date range; non-numeric text shows a
            // message.
            int numeroFactura;
            if (!string.IsNullOrEmpty(TextBoxNumeroFactura.Value) && !int.TryParse(TextBoxNumeroFactura.Value, out numeroFactura))
            {
                LabelMensaje.Text = "Número de factura no válido";
                return;
            }
            if (!string.IsNullOrEmpty(TextBoxNumeroFactura.Value))
            {
                ReporteBL reporteBl = new ReporteBL();
                // The lookup by invoice number ignores the date range, and Convert.ToInt32 cannot
                // fail here because TryParse has already accepted the same text.
                dataSetReporte = reporteBl.TraerReporteFacturasTurnoNumFactura(sessionSky.IdEstacion, Convert.ToInt32(TextBoxNumeroFactura.Value));
                GenerarReporte(fechaInicial, fechaFinal, dataSetReporte);
            }
            else
            {
                DateTime pFechaInicial = Convert.ToDateTime(fechaInicial);
                DateTime pFechaFinal = Convert.ToDateTime(fechaFinal);
                dataSetReporte = TraerReporte(pFechaInicial, pFechaFinal);
                // Null is the failure signal from TraerReporte, which has already set the message.
                if (dataSetReporte != null)
                {
                    GenerarReporte(fechaInicial, fechaFinal, dataSetReporte);
                }
            }

        }

        /// <summary>
        /// Any failure in the data layer shows a message and yields null, so no report is
        /// generated.
        /// </summary>
        private DataSet TraerReporte(DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                ReporteBL reporteBl = new ReporteBL();
                DataSet dataSetReporte = reporteBl.TraerReporteFacturasTurno(sessionSky.IdEstacion, fechaInicio, fechaFin);
                return dataSetReporte;
            }
            catch (Exception ex)
            {
                LabelMensaje.Text = "Error al consultar el reporte.";
                return null;
            }


        }

        /// <summary>
        /// Loads the shift rdlc in local mode and binds the first table of the DataSet to the data
        /// set name that the rdlc declares, replacing any earlier data source.
        /// </summary>
        private void GenerarReporte(string parameterFechaInicial, string parameterFechaFinal, DataSet  dataSetReporte)
        {
            ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
            ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteFacturaElectronicaTurno.rdlc");

            ReportDataSource reportDataSource = new ReportDataSource("DataSetReporteFacturaElectronicaTurno", dataSetReporte.Tables[0]);
            ReportViewerPrincipal.LocalReport.DataSources.Clear();
            
            ReportViewerPrincipal.LocalReport.DataSources.Add(reportDataSource);
            this.ReportViewerPrincipal.LocalReport.Refresh();
        }

        protected void Export(object sender, EventArgs e)
        {
            Warning[] warnings;
            string[] streamids;
            string mimeType;
            string encoding;
            string extension;

            // Renders the report currently loaded in the viewer to the Excel format; the renderer
            // also returns the MIME type and the file extension used for the download below.
            byte[] bytes = ReportViewerPrincipal.LocalReport.Render("EXCEL", null, out mimeType, out encoding, out extension, out streamids, out warnings);



            // Clearing the buffered page output makes the response carry only the file bytes, sent
            // as an attachment named RDLC plus the returned extension and marked as not cacheable.
            Response.Clear();
            Response.Buffer = true;
            Response.Charset = "";
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = mimeType;
            Response.AppendHeader("Content-Disposition", "attachment; filename=RDLC." + extension);
            Response.BinaryWrite(bytes);
            Response.Flush();
            // Response.End stops the request once the file is flushed, so the page's own markup is
            // not written into the download.
            Response.End();



        }
    }
}
