/*
 * Shows a detail report of fuel and basket sales for one islero over a date range of at most 31
 * days, only for stations whose session modules include "RFULL". The first load fills the islero
 * list. LinkButtonConsultar_Click checks the range, fetches a six-table DataSet through
 * TraerReporte and binds each table to a named dataset of the local .rdlc.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Entidades;
using IOTControl;
using Microsoft.Reporting.WebForms;

namespace IOTWebApp
{
    public partial class ReporteDetalleVentasCombustibleCanastaIslero : Page
    {
        SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // Checked on every request, postbacks included; Response.Redirect with one argument
            // ends the response, so users without "RFULL" never reach the code below.
            if (!sessionSky.ModulosEstacion.Contains("RFULL"))
            {
                //Redirect usuario que no tiene acceso al reporte
                Response.Redirect("LogOut.aspx");
            }
            if (!IsPostBack)
            {
                TextBoxFechaFinal.Text = TextBoxFechaInicial.Text = DateTime.Now.ToString("yyyy-MM-dd");
                TraerIsleros(sessionSky.IdEstacion);
            }
        }
        /// <summary>
        /// Both ends are set to midnight and a span over limitDaysInterval (31) days is rejected.
        /// For example, a 32-day span shows the range message. The selected item's text goes to the
        /// report as ReportParameterVendedor.
        /// </summary>
        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            LabelMensaje.Text = "";
            const int limitDaysInterval = 31;
            string parameterEDS = sessionSky.NombreEstacion;
            string parameterFechaInicial = TextBoxFechaInicial.Text + " 00:00:00";
            string parameterFechaFinal = TextBoxFechaFinal.Text + " 00:00:00";
            string parameterVendedor = DropDownListIslero.SelectedItem.Text;

            if ((Convert.ToDateTime(parameterFechaFinal) - Convert.ToDateTime(parameterFechaInicial)).Days <= limitDaysInterval)
            {
                DataSet dataSetReporte = TraerReporte(sessionSky.IdEstacion, Convert.ToDateTime(parameterFechaInicial), 
                    Convert.ToDateTime(parameterFechaFinal), Convert.ToInt32(DropDownListIslero.SelectedValue));
                // Tables.Count > 0 only rules out a failed query; after it the six tables are read
                // by index, so the query must return them in the order mapped below.
                if (dataSetReporte.Tables.Count > 0)
                {
                    ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                    ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteDetalleVentasCombustibleCanastaIslero.rdlc");
                    ReportParameter rptParameterEDS = new ReportParameter("ReportParameterEDS", parameterEDS);
                    ReportParameter rptParameterFechaInicial = new ReportParameter("ReportParameterFechaInicial", parameterFechaInicial);
                    ReportParameter rptParameterFechaFinal = new ReportParameter("ReportParameterFechaFinal", parameterFechaFinal);
                    ReportParameter rptParameterVendedor = new ReportParameter("ReportParameterVendedor", parameterVendedor);
                    ReportViewerPrincipal.LocalReport.SetParameters(rptParameterEDS);
                    ReportViewerPrincipal.LocalReport.SetParameters(rptParameterFechaInicial);
                    ReportViewerPrincipal.LocalReport.SetParameters(rptParameterFechaFinal);
                    ReportViewerPrincipal.LocalReport.SetParameters(rptParameterVendedor);
                    // Table indexes 0 to 5 are paired in a fixed order with dataset names defined
                    // in the .rdlc, and changing the order on either side binds data to the wrong
                    // report section.
                    ReportDataSource datasource1 = new ReportDataSource("DataSetDetalleVentasCombustibleIslero2", dataSetReporte.Tables[0]);
                    ReportDataSource datasource2 = new ReportDataSource("DataSetNumeroTransacciones2", dataSetReporte.Tables[1]);
                    ReportDataSource datasource3 = new ReportDataSource("DataSetResumenProducto2", dataSetReporte.Tables[2]);
                    ReportDataSource datasource4 = new ReportDataSource("DataSetFormasPago2", dataSetReporte.Tables[3]);
                    ReportDataSource datasource5 = new ReportDataSource("DataSetCuentasGravadas2", dataSetReporte.Tables[4]);
                    ReportDataSource datasource6 = new ReportDataSource("DataSetCuentasExcentas2", dataSetReporte.Tables[5]);
                    ReportViewerPrincipal.LocalReport.DataSources.Clear();
                    ReportViewerPrincipal.LocalReport.DataSources.Add(datasource1);
                    ReportViewerPrincipal.LocalReport.DataSources.Add(datasource2);
                    ReportViewerPrincipal.LocalReport.DataSources.Add(datasource3);
                    ReportViewerPrincipal.LocalReport.DataSources.Add(datasource4);
                    ReportViewerPrincipal.LocalReport.DataSources.Add(datasource5);
                    ReportViewerPrincipal.LocalReport.DataSources.Add(datasource6);
                    ReportViewerPrincipal.LocalReport.Refresh();
                }
                else
                {
                    // The viewer is not cleared here or in the range branch, so a report from an
                    // earlier query stays on screen beside the message.
                    LabelMensaje.Text = "No se han encontrado resultados para su consulta";
                }
            }
            else
            {
                LabelMensaje.Text = "El rango de fechas no puede ser superior a 31 días";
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
            DropDownListIslero.DataSource = list.OrderBy(item => item.Value);
            DropDownListIslero.DataValueField = "Key";
            DropDownListIslero.DataTextField = "Value";
            DropDownListIslero.DataBind();
            DropDownListIslero.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListIslero.SelectedValue = "-1";
        }
        /// <summary>
        /// Any exception from the query becomes an empty DataSet, which the caller reports as no
        /// results.
        /// </summary>
        private DataSet TraerReporte(int idEstacion, DateTime fechaInicial, DateTime fechaFinal, int idIslero)
        {
            try
            {
                return new ReporteBL().TraerReporteDetalleVentasCombustibleCanastaIslero(idEstacion, fechaInicial, fechaFinal, idIslero);
            }
            catch (Exception ex)
            {
                return new DataSet();
            }
        }
    }
}
