/*
 * Renders a local RDLC report of fuel sales for one islero over a date range. Page_Load checks the
 * session's module list, and on first load it fills both date boxes with today's date and loads
 * the islero drop-down for the session's station. The session object read in Page_Load is kept in
 * sessionSky and reused by the click handler. On Consultar the dates become midnight timestamps
 * and the span is limited to 31 days. TraerReporte then fetches a DataSet, and its first table
 * goes to the ReportViewer together with four text parameters.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public class ReporteDetalleVentasCombustibleIslero : System.Web.UI.Page
    {

        /// <summary>
        /// Read from the session at the start of every request; the click handler relies on
        /// Page_Load having set it.
        /// </summary>
        private SessionSky sessionSky;

        protected TextBox TextBoxFechaInicial;

        protected AjaxControlToolkit.CalendarExtender CalendarExtenderFechaInicial;
        protected Image ImageCalendarioFechaInicial;

        protected RequiredFieldValidator RequiredFieldValidatorFechaInicial;
        protected CompareValidator CompareValidatorFechaInicial;

        protected TextBox TextBoxFechaFinal;

        protected AjaxControlToolkit.CalendarExtender CalendarExtenderFechaFinal;
        protected Image ImageCalendarioFechaFinal;

        protected RequiredFieldValidator RequiredFieldValidatorFechaFinal;
        protected CompareValidator CompareValidatorFechaFinalFormato;
        protected CompareValidator CompareValidatorFechaFinalValor;

        protected DropDownList DropDownListIslero;
        protected CompareValidator CompareValidatorIslero;

        protected LinkButton LinkButtonConsultar;

        protected Microsoft.Reporting.WebForms.ReportViewer ReportViewerPrincipal;
        protected Label LabelMensaje;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // Users whose session module list lacks the "RFULL" entry are sent to the logout page.
            if (!(sessionSky.ModulosEstacion.Contains("RFULL")))
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!IsPostBack)
            {
                // Runs only on the first GET; the yyyy-MM-dd text is what the click handler later
                // appends a midnight time to and parses.
                TextBoxFechaInicial.Text = TextBoxFechaFinal.Text = DateTime.Now.ToString("yyyy-MM-dd");

                TraerIsleros(sessionSky.IdEstacion);
            }
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            LabelMensaje.Text = "";

            string nombreEDS = sessionSky.NombreEstacion;
            // Both ends get a midnight time, so the span counts whole days between the two chosen
            // dates, and the same strings are shown in the report parameters.
            string fechaInicial = TextBoxFechaInicial.Text + " 00:00:00";
            string fechaFinal = TextBoxFechaFinal.Text + " 00:00:00";
            string islero = DropDownListIslero.SelectedItem.Text;

            TimeSpan time = Convert.ToDateTime(fechaFinal) - Convert.ToDateTime(fechaInicial);

            // A final date 31 days after the initial one gives Days = 31 and is accepted; 32 days
            // shows the range message instead.
            if (time.Days <= 31)
            {

                var dataTable = TraerReporte(sessionSky.IdEstacion, Convert.ToDateTime(fechaInicial), Convert.ToDateTime(fechaFinal), Convert.ToInt32(DropDownListIslero.SelectedValue));

                // TraerReporte returns an empty DataSet when the business call throws, so a
                // failure lands in the no-results message; a returned table with zero rows still
                // renders the report.
                if (dataTable.Tables.Count > 0)
                {
                    ReportViewerPrincipal.ProcessingMode = Microsoft.Reporting.WebForms.ProcessingMode.Local;
                    ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteDetalleVentasCombustibleIslero.rdlc");

                    Microsoft.Reporting.WebForms.ReportParameter ReportParameterEDS = new Microsoft.Reporting.WebForms.ReportParameter("ReportParameterEDS", nombreEDS);
                    Microsoft.Reporting.WebForms.ReportParameter ReportParameterFechaInicial = new Microsoft.Reporting.WebForms.ReportParameter("ReportParameterFechaInicial", fechaInicial);
                    Microsoft.Reporting.WebForms.ReportParameter ReportParameterFechaFinal = new Microsoft.Reporting.WebForms.ReportParameter("ReportParameterFechaFinal", fechaFinal);
                    // The parameter sent to the report is named ReportParameterVendedor and
                    // carries the islero's display text, not its id; each name must match a
                    // parameter defined in the .rdlc file.
                    Microsoft.Reporting.WebForms.ReportParameter ReportParameterIslero = new Microsoft.Reporting.WebForms.ReportParameter("ReportParameterVendedor", islero);

                    ReportViewerPrincipal.LocalReport.SetParameters(ReportParameterEDS);
                    ReportViewerPrincipal.LocalReport.SetParameters(ReportParameterFechaInicial);
                    ReportViewerPrincipal.LocalReport.SetParameters(ReportParameterFechaFinal);
                    ReportViewerPrincipal.LocalReport.SetParameters(ReportParameterIslero);

                    // The data source name must match the dataset name inside the .rdlc, and only
                    // the first table of the DataSet is used.
                    Microsoft.Reporting.WebForms.ReportDataSource ReportDataSourcePrincipal = new Microsoft.Reporting.WebForms.ReportDataSource("DataSetReporteDetalleVentasCombustibleIslero", dataTable.Tables[0]);

                    // Cleared first so a repeated query replaces the previous data instead of
                    // adding a second source.
                    ReportViewerPrincipal.LocalReport.DataSources.Clear();
                    ReportViewerPrincipal.LocalReport.DataSources.Add(ReportDataSourcePrincipal);

                    ReportViewerPrincipal.LocalReport.Refresh();
                }
                else
                {
                    LabelMensaje.Text = "No se han encontrado resultados para su consulta";
                }
            }
            else
            {
                LabelMensaje.Text = "El rango de fechas no puede ser superior a 31 días";
            }

        }

        /// <summary>
        /// Fills the drop-down with "cedula-nombres apellidos" text keyed by idIslero, sorted by
        /// that text, so the order follows the cedula string.
        /// </summary>
        private void TraerIsleros(int idEstacion)
        {
            IsleroBL isleroBL = new IsleroBL();
            List<Islero> isleros = isleroBL.TraerIsleros(idEstacion);

            //Trasladar arreglo a una lista de KeyValuePair
            List<KeyValuePair<int, string>> listIsleros = new List<KeyValuePair<int, string>>();

            foreach (Islero islero in isleros)
            {
                int id = islero.idIslero;
                string nombre = islero.cedula + "-" + islero.nombres + " " + islero.apellidos;

                listIsleros.Add(new KeyValuePair<int, string>(id, nombre));
            }

            DropDownListIslero.Items.Clear();

            DropDownListIslero.DataSource = listIsleros.OrderBy(item => item.Value);
            DropDownListIslero.DataValueField = "Key";
            DropDownListIslero.DataTextField = "Value";

            DropDownListIslero.DataBind();

            // Inserted after DataBind because binding replaces the item list; the placeholder
            // carries value -1.
            DropDownListIslero.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Seleccionar", "-1"));

            DropDownListIslero.SelectedValue = "-1";
        }

        /// <summary>
        /// Wraps the business-layer call; any exception is swallowed and an empty DataSet with no
        /// tables is returned in its place.
        /// </summary>
        private DataSet TraerReporte(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, int idIslero)
        {
            try
            {
                ReporteBL reporteBL = new ReporteBL();
                DataSet dataSet = reporteBL.TraerReporteDetalleVentasCombustibleIslero(idEstacion, fechaInicial, fechaFinal, idIslero);
                return dataSet;
            }
            catch (Exception)
            {
                return new DataSet();
            }

        }

    }
}
