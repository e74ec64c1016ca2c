/*
 * Produces the fuel inventory reconciliation report for one tank of the current station over a
 * date range, rendered locally by a ReportViewer. Page_Load checks for the "INVCO" module and, on
 * the first request, fills the tank list and sets both date boxes to today. The query button turns
 * the dates into whole-day bounds and fetches a DataSet through TraerReporte. When it has tables,
 * the handler points the viewer at the .rdlc file, passes the display parameters and binds the
 * first table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Entidades;
using IOTControl;
using Microsoft.Reporting.WebForms;

namespace IOTWebApp
{
    public partial class ReporteConciliacionInventarioCombustible : System.Web.UI.Page
    {
        private DateTime fechaInicio, fechaFinal;
        private int idEstacionGlobal, idTanque;
        private ReporteBL reporteBL;
        private SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            idEstacionGlobal = sessionSky.IdEstacion;
            // Users whose station module list lacks "INVCO" are sent to LogOut.aspx.
            if (!sessionSky.ModulosEstacion.Contains("INVCO"))
            {
                Response.Redirect("LogOut.aspx");
            }
            if (!IsPostBack)
            {
                // Dates are written as yyyy-MM-dd, the form to which the query handler later
                // appends a time.
                fechaInicio = fechaFinal = DateTime.Now;
                TextBoxFechaInicial.Text = fechaInicio.ToString("yyyy-MM-dd");
                TextBoxFechaFinal.Text = fechaFinal.ToString("yyyy-MM-dd");
                TraerTanques(sessionSky.IdEstacion);
            }
        }
        private System.Data.DataSet TraerReporte(int idTanque, DateTime fechaInicio, DateTime fechaFin)
        {
            // Any failure in the business layer yields an empty DataSet; it has no tables, so the
            // caller shows the "no results" message instead of an error page.
            try
            {
                ReporteBL reporteBL = new ReporteBL();
                return reporteBL.TraerReporteConciliacionInventarioCombustible(idTanque, fechaInicio, fechaFin);
            }
            catch (Exception exception)
            {
                return new System.Data.DataSet();
            }
        }
        private void TraerTanques(int idEstacion)
        {
            EstacionBL estacionBL = new EstacionBL();
            // Tanks are listed by number and product name, sorted by that text, and "Seleccionar"
            // (-1) is inserted after binding so it stays first.
            List<Tanque> listaTanques = estacionBL.traerTanques(sessionSky.IdEstacion);
            List<KeyValuePair<int, string>> itemsTanques = new List<KeyValuePair<int, string>>();
            foreach (Tanque tanque in listaTanques)
            {
                int key = tanque.idTanque;
                string value = tanque.numeroYNombreProducto;
                itemsTanques.Add(new KeyValuePair<int, string>(key, value));
            }
            DropDownListTanque.Items.Clear();
            DropDownListTanque.DataSource = itemsTanques.OrderBy(item => item.Value);
            DropDownListTanque.DataValueField = "Key";
            DropDownListTanque.DataTextField = "Value";
            DropDownListTanque.DataBind();
            DropDownListTanque.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListTanque.SelectedValue = "-1";
        }
        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            LabelMensaje.Text = "";
            string estacion = sessionSky.NombreEstacion;
            string idTanque = DropDownListTanque.SelectedValue;
            string tanque = DropDownListTanque.SelectedItem.Text;
            // The 00:00:00 and 23:59:59 suffixes make the range cover both end days in full, so an
            // equal start and end selects that whole day. Convert.ToDateTime parses with the
            // current culture, which must accept the yyyy-MM-dd form.
            string fechaInicio = TextBoxFechaInicial.Text + " 00:00:00";
            string fechaFin = TextBoxFechaFinal.Text + " 23:59:59";
            System.Data.DataSet dataSet = TraerReporte(Convert.ToInt32(idTanque), Convert.ToDateTime(fechaInicio), Convert.ToDateTime(fechaFin));
            // Only the presence of a table is checked; a table with no rows still renders the
            // report.
            if (dataSet.Tables.Count > 0)
            {
                ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteConciliacionInventarioCombustible.rdlc");
                // Parameter names must match those declared in the .rdlc. The values go in as
                // text, and the dates carry their time suffix.
                ReportParameter reportParameterEDS = new ReportParameter("ReportParameterEDS", estacion);
                ReportParameter reportParameterIdTanque = new ReportParameter("ReportParameterIdTanque", idTanque);
                ReportParameter reportParameterTanque = new ReportParameter("ReportParameterTanque", tanque);
                ReportParameter reportParameterFechaInicial = new ReportParameter("ReportParameterFechaInicial", fechaInicio);
                ReportParameter reportParameterFechaFinal = new ReportParameter("ReportParameterFechaFinal", fechaFin);
                ReportViewerPrincipal.LocalReport.SetParameters(reportParameterEDS);
                ReportViewerPrincipal.LocalReport.SetParameters(reportParameterIdTanque);
                ReportViewerPrincipal.LocalReport.SetParameters(reportParameterTanque);
                ReportViewerPrincipal.LocalReport.SetParameters(reportParameterFechaInicial);
                ReportViewerPrincipal.LocalReport.SetParameters(reportParameterFechaFinal);
                // The data source name must match the dataset name in the .rdlc; clearing first
                // keeps a repeated query from leaving the previous table bound.
                ReportDataSource reportDataSource = new ReportDataSource("DataSetReporteConciliacionInventarioCombustible", dataSet.Tables[0]);
                ReportViewerPrincipal.LocalReport.DataSources.Clear();
                ReportViewerPrincipal.LocalReport.DataSources.Add(reportDataSource);
                ReportViewerPrincipal.LocalReport.Refresh();
            }
            else
            {
                LabelMensaje.Text = "No se han encontrado resultados para su consulta";
            }
        }
    }
}
