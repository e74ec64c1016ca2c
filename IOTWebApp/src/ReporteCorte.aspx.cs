/*
 * Produces the cut report for one day and one cut value chosen in a dropdown, for the station
 * stored in the session. Page_Load sends users to LogOut.aspx when there is no session or the
 * station's modules lack "RFULL". On the first visit it puts today's date in the date box. On a
 * click, the selected cut value, the typed date and the station id go to ReporteBL. The first
 * three returned tables are bound to three named report data sources in the ReportViewer.
 */
using AjaxControlToolkit;
using Entidades;
using IOTControl;
using Microsoft.Reporting.WebForms;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace IOTWebApp
{
    public partial class ReporteCorte : System.Web.UI.Page
    {
        private string corte;
        private DateTime fecha;

        private ReporteBL reporteBL;
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            // This is re-read on every request because page fields do not survive between
            // requests.
            sessionSky = (SessionSky)Session["SessionSky"];

            //verificar que el usuario tenga un modulo activo
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("RFULL"))
            {
                // Response.Redirect with a single argument ends the response, so the rest of
                // Page_Load does not run for these users.
                Response.Redirect("LogOut.aspx");
            }

            if (!IsPostBack)
            {
                fecha = DateTime.Now;

                //mostrarse en los textos del calendario
                TextBoxFecha.Text = fecha.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// Exceptions are turned into an empty DataSet, so the click handler reports "no results"
        /// instead of failing.
        /// </summary>
        private DataSet TraerReporte(string horaCorte, DateTime fechaDia, int idEstacion)
        {
            DataSet resultadoDataSet;
            try
            {
                ReporteBL reporteBL = new ReporteBL();
                resultadoDataSet = reporteBL.TraerReporteCorte(horaCorte, fechaDia, idEstacion);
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
            

            // The dropdown's SelectedValue is passed as the cut hour string. The text box date is
            // converted with Convert.ToDateTime.
            DataSet resultadoDataSet = TraerReporte(DropDownListCorte.SelectedValue, Convert.ToDateTime(TextBoxFecha.Text), sessionSky.IdEstacion);

            if (resultadoDataSet.Tables.Count > 0)
            {
                ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteCorte.rdlc");

                ReportParameter rp = new ReportParameter("ReportParameterEDS", nombreEstacion);
                ReportViewerPrincipal.LocalReport.SetParameters(rp);

                // Table positions are fixed: 0 is the cut dates, 1 the summary and 2 the detail.
                // Each name must match a dataset in ReporteCorte.rdlc.
                ReportDataSource rdsCorte = new ReportDataSource("DataSetFechasCorte", resultadoDataSet.Tables[0]);
                ReportDataSource rdsResumenCorte = new ReportDataSource("DataSetResumenCorte", resultadoDataSet.Tables[1]);
                ReportDataSource rdsDetalleCorte = new ReportDataSource("DataSetDetalleCorte", resultadoDataSet.Tables[2]);

                // Sources are matched by name, not position, so the order of the Add calls does
                // not matter. Clearing prevents sources from a previous query from piling up.
                ReportViewerPrincipal.LocalReport.DataSources.Clear();
                ReportViewerPrincipal.LocalReport.DataSources.Add(rdsCorte);
                ReportViewerPrincipal.LocalReport.DataSources.Add(rdsDetalleCorte);
                ReportViewerPrincipal.LocalReport.DataSources.Add(rdsResumenCorte);

                ReportViewerPrincipal.LocalReport.Refresh();
            }
            else
            {
                LabelMensaje.Text = "No se han encontrado resultados para su consulta";
            }
        }
    }
}
