/*
 * Shows fuel sales per attendant for the session's station over a date range of at most 31 days.
 * Page_Load sends the user to LogOut.aspx unless the station's module list includes RFULL. On
 * first load it sets both dates to today and fills the attendant list from IsleroBL. The click
 * handler turns the two dates into midnight timestamps, checks the span, and gets the data through
 * TraerReporte with the chosen attendant id. It then passes the first table and four parameters to
 * a locally processed RDLC report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI;
using Entidades;
using IOTControl;
using Microsoft.Reporting.WebForms;

namespace IOTWebApp
{
    public class ReporteVentasCombustibleIslero : System.Web.UI.Page
    {
        private SessionSky sessionSky;

        protected System.Web.UI.WebControls.TextBox TextBoxFechaInicial;
        protected AjaxControlToolkit.CalendarExtender CalendarExtenderFechaInicial;
        protected System.Web.UI.WebControls.Image ImageCalendarioFechaInicial;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFechaInicial;
        protected System.Web.UI.WebControls.CompareValidator CompareValidatorFechaInicial;
        protected System.Web.UI.WebControls.TextBox TextBoxFechaFinal;
        protected AjaxControlToolkit.CalendarExtender CalendarExtenderFechaFinal;
        protected System.Web.UI.WebControls.Image ImageCalendarioFechaFinal;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFechaFinal;
        protected System.Web.UI.WebControls.CompareValidator CompareValidatorFechaFinalFormato;
        protected System.Web.UI.WebControls.CompareValidator CompareValidatorFechaFinalValor;
        protected System.Web.UI.WebControls.DropDownList DropDownListIslero;
        protected System.Web.UI.WebControls.CompareValidator CompareValidatorIslero;
        protected System.Web.UI.WebControls.LinkButton LinkButtonConsultar;
        protected System.Web.UI.WebControls.Label LabelMensaje;
        protected Microsoft.Reporting.WebForms.ReportViewer ReportViewerPrincipal;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // The one-argument Response.Redirect ends the request, so nothing below runs for a
            // station without this module.
            if (!this.sessionSky.ModulosEstacion.Contains("RFULL"))
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!this.IsPostBack)
            {
                // Both boxes use yyyy-MM-dd, the form to which the click handler appends a time.
                this.TextBoxFechaInicial.Text = this.TextBoxFechaFinal.Text = DateTime.Now.ToString("yyyy-MM-dd");

                TraerIsleros(this.sessionSky.IdEstacion);
            }
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            this.LabelMensaje.Text = "";
            string nombreEDS = this.sessionSky.NombreEstacion;
            // Both bounds become midnight of the chosen day, so picking the same day twice gives a
            // zero span; how the range is applied is left to ReporteBL.
            string fechaInicial = this.TextBoxFechaInicial.Text + " 00:00:00";
            string fechaFinal = this.TextBoxFechaFinal.Text + " 00:00:00";
            string vedendedor = this.DropDownListIslero.SelectedItem.Text;

            TimeSpan datTimeSpan = Convert.ToDateTime(fechaFinal) - Convert.ToDateTime(fechaInicial);

            // Days counts whole days. With midnight bounds, 1 to 31 January gives 30 and 1 January
            // to 1 February gives 31, and both are accepted.
            if (datTimeSpan.Days <= 31)
            {
                DataSet dataSetReporte = TraerReporte(this.sessionSky.IdEstacion, Convert.ToDateTime(fechaInicial), Convert.ToDateTime(fechaFinal), Convert.ToInt32(this.DropDownListIslero.SelectedValue));

                if (dataSetReporte.Tables.Count > 0)
                {
                    this.ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                    this.ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteVentasCombustibleIslero.rdlc");

                    ReportParameter reportParameterNombreEDS = new ReportParameter("ReportParameterEDS", nombreEDS);
                    ReportParameter reportParameterFechaInicial = new ReportParameter("ReportParameterFechaInicial", fechaInicial);
                    ReportParameter reportParameterFechaFinal = new ReportParameter("ReportParameterFechaFinal", fechaFinal);
                    ReportParameter reportParameterVendedor = new ReportParameter("ReportParameterVendedor", vedendedor);

                    this.ReportViewerPrincipal.LocalReport.SetParameters(reportParameterNombreEDS);
                    this.ReportViewerPrincipal.LocalReport.SetParameters(reportParameterFechaInicial);
                    this.ReportViewerPrincipal.LocalReport.SetParameters(reportParameterFechaFinal);
                    this.ReportViewerPrincipal.LocalReport.SetParameters(reportParameterVendedor);

                    // The dataset name must match the one in the RDLC file, and the sources are
                    // cleared first so each query shows only its own table.
                    ReportDataSource dataSource = new ReportDataSource("DataSetReporteVentasCombustibleIslero", dataSetReporte.Tables[0]);

                    this.ReportViewerPrincipal.LocalReport.DataSources.Clear();
                    this.ReportViewerPrincipal.LocalReport.DataSources.Add(dataSource);
                    this.ReportViewerPrincipal.LocalReport.Refresh();
                }
                else
                {
                    this.LabelMensaje.Text = "No se han encontrado resultados para su consulta";
                }
            }
            else
            {
                this.LabelMensaje.Text = "El rango de fechas no puede ser superior a 31 días";
            }
        }

        private void TraerIsleros(int idEstacion)
        {
            // Each attendant becomes an id and label pair, with the label made of cedula, a dash,
            // then names and surnames. The list is sorted by label, so it orders by cedula text
            // first.
            List<Islero> listaIsleros = new IsleroBL().TraerIsleros(idEstacion);

            var listaIsleroItem = new List<KeyValuePair<int, string>>();

            foreach (var item in listaIsleros)
            {
                int key = item.idIslero;
                string value = item.cedula + "-" + item.nombres + " " + item.apellidos;
                listaIsleroItem.Add(new KeyValuePair<int, string>(key, value));
            }

            this.DropDownListIslero.Items.Clear();
            this.DropDownListIslero.DataSource = listaIsleroItem.OrderBy(item => item.Value);
            this.DropDownListIslero.DataValueField = "Key";
            this.DropDownListIslero.DataTextField = "Value";
            this.DropDownListIslero.DataBind();

            // The two fixed entries are inserted after DataBind so they stay at the top, above the
            // sorted attendants, and -1 is selected so that no attendant is chosen by default.
            this.DropDownListIslero.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Seleccionar", "-1"));
            this.DropDownListIslero.Items.Insert(1, new System.Web.UI.WebControls.ListItem("Todos", "0"));

            this.DropDownListIslero.SelectedValue = "-1";
        }

        /// <summary>
        /// Returns an empty DataSet on any exception, which the click handler shows as no results.
        /// </summary>
        private DataSet TraerReporte(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, int idIslero)
        {
            try
            {
                ReporteBL reporteBL = new ReporteBL();

                return reporteBL.TraerReporteVentasCombustibleIslero(idEstacion, fechaInicial, fechaFinal, idIslero);
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }
    }
}
