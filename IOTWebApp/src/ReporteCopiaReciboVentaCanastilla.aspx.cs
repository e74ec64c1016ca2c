/*
 * Shows a copy of a shop sale receipt on the first request, using the station and sale ids held in
 * the session object. TraerReporte fetches a DataSet whose tables are bound by position to the
 * four datasets of the receipt report. A failed fetch gives an empty DataSet and a "no results"
 * message.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Entidades;
using Microsoft.Reporting.WebForms;
using IOTControl;

namespace IOTWebApp
{
    public partial class ReporteCopiaReciboVentaCanastilla : System.Web.UI.Page
    {
        private ReporteBL reporteBL;
        private SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // A missing session object, or a station without the "CANAS" module, sends the user to
            // LogOut.aspx.
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("CANAS"))
            {
                Response.Redirect("LogOut.aspx");
            }
            if (!IsPostBack)
            {
                LabelMensaje.Text = "";
                // The sale id comes only from the session, so IdVentaCanastilla has to be set
                // there before this page is opened.
                System.Data.DataSet dataSet = TraerReporte(sessionSky.IdEstacion, sessionSky.IdVentaCanastilla);
                if (dataSet.Tables.Count > 0)
                {
                    ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                    ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteCopiaReciboCanastilla.rdlc");
                    // Tables are bound by position, so the order returned by the business layer
                    // must match this order, and each name must match a dataset in the .rdlc.
                    ReportDataSource reportDataSource1 = new ReportDataSource("DataSetEstacion", dataSet.Tables[0]);
                    ReportDataSource reportDataSource2 = new ReportDataSource("DataSetVenta", dataSet.Tables[1]);
                    ReportDataSource reportDataSource3 = new ReportDataSource("DataSetDetalleVenta", dataSet.Tables[2]);
                    ReportDataSource reportDataSource4 = new ReportDataSource("DataSetFormaPago", dataSet.Tables[3]);
                    // Clearing first keeps any data source already on the viewer from staying next
                    // to these four.
                    ReportViewerPrincipal.LocalReport.DataSources.Clear();
                    ReportViewerPrincipal.LocalReport.DataSources.Add(reportDataSource1);
                    ReportViewerPrincipal.LocalReport.DataSources.Add(reportDataSource2);
                    ReportViewerPrincipal.LocalReport.DataSources.Add(reportDataSource3);
                    ReportViewerPrincipal.LocalReport.DataSources.Add(reportDataSource4);
                    ReportViewerPrincipal.LocalReport.Refresh();
                }
                else
                {
                    LabelMensaje.Text = "No se han encontrado resultados para su consulta";
                }
            }
        }
        private System.Data.DataSet TraerReporte(int idEstacion, int idVenta)
        {
            // Exceptions become an empty DataSet, whose zero tables lead to the message instead of
            // an error page.
            try
            {
                reporteBL = new ReporteBL();
                return reporteBL.TraerReporteCopiaReciboCanastilla(idEstacion, idVenta);
            }
            catch (Exception exception)
            {
                return new System.Data.DataSet();
            }
        }
    }
}
