/*
 * Builds a consolidated Puntored report for the session's station in one of two filter modes: a
 * date range for one islero or for all of them, or a single shift. Page_Load fills the islero list
 * and starts in date mode, and ImageButton_Click switches modes by enabling one group of inputs
 * and validators and disabling the other. LinkButtonConsultar_Click later reads those Enabled
 * flags to pick the report. In shift mode the shifts of a date are loaded first, and their item
 * text carries the fields the shift report splits back out. Each report fetches a DataSet through
 * TraerReporte and binds its first table to a local .rdlc, or clears the viewer and shows a
 * message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Entidades;
using IOTControl;
using Microsoft.Reporting.WebForms;

namespace IOTWebApp
{
    public partial class ReporteConsolidadoPuntored : Page
    {
        /// <summary>
        /// Reassigned from Session["SessionSky"] on every request in Page_Load, because page
        /// instances and their fields do not survive between requests; every handler reads the
        /// station id and name from it.
        /// </summary>
        SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on postbacks too, before any click handler, so the handlers below read the
            // value loaded for this request.
            sessionSky = (SessionSky)Session["SessionSky"];

            if (!IsPostBack)
            {
                // Both range ends default to today in yyyy-MM-dd, the format to which the report
                // methods append " 00:00:00".
                TextBoxFechaFinal.Text = TextBoxFechaInicial.Text = DateTime.Now.ToString("yyyy-MM-dd");
                TraerIsleros(sessionSky.IdEstacion);
                // Called directly with CheckFechas as sender and a null event argument, which the
                // handler never reads, so the page starts in date-range mode.
                ImageButton_Click(CheckFechas, null);
                DropDownListTurno.Items.Insert(0, new ListItem("Consultar una fecha", "-1"));
                DropDownListTurno.SelectedValue = "-1";
            }
        }

        private void TraerIsleros(int idEstacion)
        {            
            List<Islero> isleros = new IsleroBL().TraerIsleros(idEstacion);
            List<KeyValuePair<int, string>> list = new List<KeyValuePair<int, string>>();

            foreach (Islero item in isleros)
            {
                int value = item.idIslero;
                string text = item.cedula + "-" + item.nombres + " " + item.apellidos;
                list.Add(new KeyValuePair<int, string>(value, text));
            }

            DropDownListIslero.Items.Clear();
            // OrderBy on Value sorts by the display text as strings, so a cedula starting with
            // "100" comes before one starting with "20", and the id plays no part in the order.
            DropDownListIslero.DataSource = list.OrderBy(item => item.Value);
            DropDownListIslero.DataValueField = "Key";
            DropDownListIslero.DataTextField = "Value";
            DropDownListIslero.DataBind();
            DropDownListIslero.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListIslero.Items.Insert(1, new ListItem("Todos", "-2"));
            DropDownListIslero.SelectedValue = "-1";
        }
        protected void LinkButtonObtenerTurnos_Click(object sender, EventArgs e)
        {
            DateTime fecha = Convert.ToDateTime(TextBoxFechaTurno.Text);
            TraerTurnosPorEstacionYFecha(sessionSky.IdEstacion, fecha);
        }        
        /// <summary>
        /// Makes the two filter modes mutually exclusive. The clicked button's group gets its
        /// inputs, calendar, compare validator and red border, and the other group is disabled, so
        /// the inactive group's validator does not take part in validating the postback.
        /// </summary>
        protected void ImageButton_Click(object sender, ImageClickEventArgs e)
        {
            ImageButton imageButton = (ImageButton)sender;                
            if (imageButton.ID.Equals("CheckTurno"))
            {
                CompareValidatorIslero.Enabled = false;
                CompareValidatorTurno.Enabled = true;
                imageButton.ImageUrl = "~/Images/icon_checked.png";
                CheckFechas.ImageUrl = "~/Images/icon_unchecked.png";
                TextBoxFechaInicial.Enabled = false;
                TextBoxFechaFinal.Enabled = false;
                DropDownListIslero.Enabled = false;
                CalendarExtenderFechaInicial.Enabled = false;
                CalendarExtenderFechaFinal.Enabled = false;
                TextBoxFechaTurno.Enabled = true;
                LinkButtonObtenerTurnos.Enabled = true;
                DropDownListTurno.Enabled = true;
                LinkButtonObtenerTurnos.Enabled = true;
                CalendarExtenderFechaTurno.Enabled = true;
                FechasFiltro.Attributes["style"] = "";
                TurnoFiltro.Attributes["style"] = "border: 1px solid #FF1C36 !important; margin-right: 10rem;";                
            }
            else if (imageButton.ID.Equals("CheckFechas"))
            {
                CompareValidatorIslero.Enabled = true;
                CompareValidatorTurno.Enabled = false;
                imageButton.ImageUrl = "~/Images/icon_checked.png";
                CheckTurno.ImageUrl = "~/Images/icon_unchecked.png";                
                TextBoxFechaInicial.Enabled = true;
                TextBoxFechaFinal.Enabled = true;
                DropDownListIslero.Enabled = true;
                CalendarExtenderFechaInicial.Enabled = true;
                CalendarExtenderFechaFinal.Enabled = true;
                TextBoxFechaTurno.Enabled = false;
                LinkButtonObtenerTurnos.Enabled = false;
                DropDownListTurno.Enabled = false;
                CalendarExtenderFechaTurno.Enabled = false;
                FechasFiltro.Attributes["style"] = "border: 1px solid #FF1C36 !important; margin-right: 10rem;";
                TurnoFiltro.Attributes["style"] = "";
            }
        }
        /// <summary>
        /// Replaces the shift list with one station's shifts for a date, using idTurno as the value
        /// and "idTurnoLocal;idIslero;nombres apellidos;HH:mm:ss" as the text.
        /// ReportePorIsleroTurno splits this text on ';' by index, so the field order here must
        /// match the indexes used there.
        /// </summary>
        private void TraerTurnosPorEstacionYFecha(int idEstacion, DateTime fecha)
        {
            List<Turno> turnos = new List<Turno>();
            turnos = new ReporteBL().TraerTurnosPorEstacionYFecha(idEstacion, fecha);            
            DropDownListTurno.Items.Clear();
            // With no shifts the only item is a "-1" message entry, so the list never ends up
            // empty.
            if (turnos.Count == 0)
            {
                DropDownListTurno.Items.Insert(0, new ListItem("No se encontraron turnos con esa fecha", "-1"));
                DropDownListTurno.SelectedValue = "-1";
            }
            else {                
                foreach (Turno turno in turnos)
                {
                    // Example: local shift 3, islero 12 and an opening at 06:30:00 give
                    // "3;12;nombres apellidos;06:30:00".
                    string text = turno.idTurnoLocal + ";" + turno.idIslero + ";" + 
                        turno.nombres + " " + turno.apellidos + ";" + turno.fechaApertura.ToString("HH:mm:ss");;
                    string value = turno.idTurno.ToString();
                    DropDownListTurno.Items.Add(new ListItem(text, value));
                }
                DropDownListTurno.Items.Insert(0, new ListItem("Seleccionar", "-1"));
                DropDownListTurno.SelectedValue = "-1";               
            }
        }
        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            if (TextBoxFechaInicial.Enabled)
            {                
                if (DropDownListIslero.SelectedValue.Equals("-2")) {
                    ReporteCompleto();
                }
                else
                {
                    ReportePorIsleroFechas();
                }
            } 
            else if (TextBoxFechaTurno.Enabled)
            {
                ReportePorIsleroTurno();
            }        
        }
        /// <summary>
        /// Recovers the local shift number, islero id, name and opening time from the selected
        /// item's text. The query gets DateTime.MinValue for both range ends. It identifies the
        /// shift by islero id plus an opening date-time built from the current TextBoxFechaTurno
        /// text and the stored time.
        /// </summary>
        private void ReportePorIsleroTurno()
        {
            LabelMensaje.Text = "";            
            string[] splitText = DropDownListTurno.SelectedItem.Text.Split(new char[] { ';' });
            string parameterEDS = sessionSky.NombreEstacion;
            string parameterTurno = splitText[0];
            string parameterIslero = splitText[2];
            string parameterIdTurno = DropDownListTurno.SelectedValue;
            string parameterHoraTurno = splitText[3];
            DataSet dataSetReporte = TraerReporte(sessionSky.IdEstacion, DateTime.MinValue, DateTime.MinValue, Convert.ToInt32(splitText[1]), Convert.ToDateTime(TextBoxFechaTurno.Text + " " + parameterHoraTurno));
            // TraerReporte returns a DataSet without tables when the query throws, so zero tables
            // covers both failures and empty answers.
            if (dataSetReporte.Tables.Count > 0)
            {
                // The parameter names and the dataset name "DataSetReportePuntored" must match
                // those defined in the .rdlc, which this method shares with the single-islero date
                // report.
                ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteConsolidadoPuntoredIslero.rdlc");
                ReportParameter rptParameterEDS = new ReportParameter("ReportParameterEDS", parameterEDS);
                ReportParameter rptParameterFiltro = new ReportParameter("ReportParameterFiltro", "Turno: " + TextBoxFechaTurno.Text + " " + parameterHoraTurno);                
                ReportParameter rptParameterIslero = new ReportParameter("ReportParameterIslero", parameterIslero);                
                ReportViewerPrincipal.LocalReport.SetParameters(rptParameterEDS);
                ReportViewerPrincipal.LocalReport.SetParameters(rptParameterFiltro);
                ReportViewerPrincipal.LocalReport.SetParameters(rptParameterIslero);                
                ReportDataSource datasource = new ReportDataSource("DataSetReportePuntored", dataSetReporte.Tables[0]);
                ReportViewerPrincipal.LocalReport.DataSources.Clear();
                ReportViewerPrincipal.LocalReport.DataSources.Add(datasource);
                ReportViewerPrincipal.LocalReport.Refresh();
            }
            else
            {
                // Clearing the data sources and refreshing removes a previous query's report, so
                // it is not shown beside the message.
                ReportViewerPrincipal.LocalReport.DataSources.Clear();
                ReportViewerPrincipal.LocalReport.Refresh();
                LabelMensaje.Text = "No se han encontrado resultados para su consulta";
            }
        }
        /// <summary>
        /// Single-islero date-range report with both ends at midnight and a span of at most 31
        /// days. From the first of a 31-day month to the first of the next gives 31 and runs; one
        /// day later gives 32 and shows the range message. An end date before the start gives
        /// negative days and passes the check.
        /// </summary>
        private void ReportePorIsleroFechas()
        {
            LabelMensaje.Text = "";            
            string parameterEDS = sessionSky.NombreEstacion;
            string parameterFechaInicial = TextBoxFechaInicial.Text + " 00:00:00";
            string parameterFechaFinal = TextBoxFechaFinal.Text + " 00:00:00";
            string parameterIslero = DropDownListIslero.SelectedItem.Text;
            if ((Convert.ToDateTime(parameterFechaFinal) - Convert.ToDateTime(parameterFechaInicial)).Days <= 31)
            {
                DateTime dateTimeTurno = DateTime.MinValue;
                DataSet dataSetReporte = TraerReporte(sessionSky.IdEstacion, Convert.ToDateTime(parameterFechaInicial), Convert.ToDateTime(parameterFechaFinal), Convert.ToInt32(DropDownListIslero.SelectedValue), dateTimeTurno);
                if (dataSetReporte.Tables.Count > 0)
                {
                    ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                    ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteConsolidadoPuntoredIslero.rdlc");
                    ReportParameter rptParameterEDS = new ReportParameter("ReportParameterEDS", parameterEDS);
                    ReportParameter rptParameterFiltro = new ReportParameter("ReportParameterFiltro", "De " + parameterFechaInicial + " a " + parameterFechaFinal);
                    ReportParameter rptParameterIslero = new ReportParameter("ReportParameterIslero", parameterIslero);
                    ReportViewerPrincipal.LocalReport.SetParameters(rptParameterEDS);
                    ReportViewerPrincipal.LocalReport.SetParameters(rptParameterFiltro);
                    ReportViewerPrincipal.LocalReport.SetParameters(rptParameterIslero);
                    ReportDataSource datasource = new ReportDataSource("DataSetReportePuntored", dataSetReporte.Tables[0]);
                    ReportViewerPrincipal.LocalReport.DataSources.Clear();
                    ReportViewerPrincipal.LocalReport.DataSources.Add(datasource);
                    ReportViewerPrincipal.LocalReport.Refresh();
                }
                else
                {
                    ReportViewerPrincipal.LocalReport.DataSources.Clear();
                    ReportViewerPrincipal.LocalReport.Refresh();
                    LabelMensaje.Text = "No se han encontrado resultados para su consulta";
                }
            }
            else
            {
                ReportViewerPrincipal.LocalReport.DataSources.Clear();
                ReportViewerPrincipal.LocalReport.Refresh();
                LabelMensaje.Text = "El rango de fechas no puede ser superior a 31 días";
            }
        }
        /// <summary>
        /// All-islero date-range report with the same 31-day limit. It is only called when the
        /// dropdown holds -2, so -2 is what reaches the query as idIslero. It uses
        /// ReporteConsolidadoPuntored.rdlc with separate start and end parameters instead of the
        /// filter and islero ones.
        /// </summary>
        private void ReporteCompleto()
        {
            LabelMensaje.Text = "";            
            string parameterEDS = sessionSky.NombreEstacion;
            string parameterFechaInicial = TextBoxFechaInicial.Text + " 00:00:00";
            string parameterFechaFinal = TextBoxFechaFinal.Text + " 00:00:00";
            if ((Convert.ToDateTime(parameterFechaFinal) - Convert.ToDateTime(parameterFechaInicial)).Days <= 31)
            {
                DateTime dateTimeTurno = DateTime.MinValue;
                DataSet dataSetReporte = TraerReporte(sessionSky.IdEstacion, Convert.ToDateTime(parameterFechaInicial), Convert.ToDateTime(parameterFechaFinal), Convert.ToInt32(DropDownListIslero.SelectedValue), dateTimeTurno);
                if (dataSetReporte.Tables.Count > 0)
                {
                    ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                    ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteConsolidadoPuntored.rdlc");
                    ReportParameter rptParameterEDS = new ReportParameter("ReportParameterEDS", parameterEDS);
                    ReportParameter rptParameterFechaInicial = new ReportParameter("ReportParameterFechaInicial", parameterFechaInicial);
                    ReportParameter rptParameterFechaFinal = new ReportParameter("ReportParameterFechaFinal", parameterFechaFinal);
                    ReportViewerPrincipal.LocalReport.SetParameters(rptParameterEDS);
                    ReportViewerPrincipal.LocalReport.SetParameters(rptParameterFechaInicial);
                    ReportViewerPrincipal.LocalReport.SetParameters(rptParameterFechaFinal);
                    ReportDataSource datasource = new ReportDataSource("DataSetReportePuntored", dataSetReporte.Tables[0]);
                    ReportViewerPrincipal.LocalReport.DataSources.Clear();
                    ReportViewerPrincipal.LocalReport.DataSources.Add(datasource);
                    ReportViewerPrincipal.LocalReport.Refresh();
                }
                else
                {
                    ReportViewerPrincipal.LocalReport.DataSources.Clear();
                    ReportViewerPrincipal.LocalReport.Refresh();
                    LabelMensaje.Text = "No se han encontrado resultados para su consulta";
                }
            }
            else
            {
                ReportViewerPrincipal.LocalReport.DataSources.Clear();
                ReportViewerPrincipal.LocalReport.Refresh();
                LabelMensaje.Text = "El rango de fechas no puede ser superior a 31 días";
            }
        }
        /// <summary>
        /// Turns any exception from the query into an empty DataSet, so callers only see zero
        /// tables and show the no-results message while the exception details are dropped.
        /// </summary>
        private DataSet TraerReporte(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, int idIslero, DateTime fechaInicioTurno)
        {
            try
            {
                return new ReporteBL().TraerReporteConsolidadoPuntored(idEstacion, fechaInicial, fechaFinal, idIslero, fechaInicioTurno);
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }
    }
}
