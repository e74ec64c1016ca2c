/*
 * Builds a daily sales summary for the session's station, running from an opening shift to a
 * closing shift that the user picks from two drop-down lists. Page_Load sends users with no
 * session, or without the RFULL module, to LogOut.aspx; on first load it fills both lists with the
 * shifts of the current date. Each list can be reloaded for another date with its own button. The
 * consult handler reads the date embedded in each selected item's text, fetches a five-table
 * DataSet through TraerReporte and binds each table to its named data set in the rdlc.
 */
using Entidades;
using IOTControl;
using Microsoft.Reporting.WebForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class ReporteResumenVentasEDSPorDia : Page
    {
        //Globales
        private DateTime fechaFiltro;
        /// <summary>
        /// Copied from the session on every request, so the shift loaders and the report query use
        /// the same station.
        /// </summary>
        private int idEstacionGlobal;
        private ReporteBL reporteBL;
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // An expired session leaves sessionSky null, so send the user back to log in.
            if (sessionSky == null)
            {
                // Response.Redirect called with only a URL also ends the response, so the lines
                // below do not run with a null session.
                Response.Redirect("LogOut.aspx");
            }
            idEstacionGlobal = sessionSky.IdEstacion;

            //Validar si el módulo RFULL esta activo para la estación, de lo contrario redirecciona a pag de login
            if (!sessionSky.ModulosEstacion.Contains("RFULL"))
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!IsPostBack)
            {
                //Asigna la fecha actual del sistema al campo TextBoxFecha
                fechaFiltro = System.DateTime.Now;
                TextBoxFecha.Text = fechaFiltro.ToString("yyyy-MM-dd");
                TextBoxFecha1.Text = fechaFiltro.ToString("yyyy-MM-dd");

                //Cargar los turnos en el dropDownList para reporte inicial
                TraerTurnoAperturaPorEstacionYFechaInicial(idEstacionGlobal, fechaFiltro);

                //Cargar los turnos en el dropDownList para reporte final
                TraerTurnoAperturaPorEstacionYFechaFinal(idEstacionGlobal, fechaFiltro);
            }
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            LabelMensaje.Text = "";

            //Obtenemos la fecha del reporte inicial
            string[] lsTextoFormaPago = DropDownListTurnoApertura.SelectedItem.Text.Split(';');
            //Obtenemos la fecha del reporte final
            string[] lsTextoFormaPago2 = DropDownListTurnoCierre.SelectedItem.Text.Split(';');
            // The placeholder item Seleccionar splits into one part, so this catches a missing
            // choice in either list. A shift item splits into four parts: local shift number,
            // islero id, full name and date.
            if (lsTextoFormaPago.Length < 4 || lsTextoFormaPago2.Length < 4)
            {
                LabelMensaje.Text = "Seleccione el turno inicial y el turno final";
                return;
            }

            string parametroEstacion = sessionSky.NombreEstacion;
            // Part 3 is the opening date of the first shift and the closing date of the last one,
            // in yyyy-MM-dd HH:mm:ss, and these same strings are shown as report parameters.
            string parametroFechaInicio = lsTextoFormaPago[3];
            string parametroFechaFin = lsTextoFormaPago2[3];

            DataSet dataSetReporteMix = TraerReporte(idEstacionGlobal, Convert.ToDateTime(parametroFechaInicio), Convert.ToDateTime(parametroFechaFin));
            // TraerReporte also returns an empty DataSet on any failure, so errors and empty
            // results both end in the no-results message.
            if (dataSetReporteMix.Tables.Count > 0)
            {
                ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteResumenVentasEDSPorDia.rdlc");

                ReportParameter parameter1 = new ReportParameter("ReportParameterEDS", parametroEstacion);
                ReportParameter parameter2 = new ReportParameter("ReportParameterFechaInicio", parametroFechaInicio);
                ReportParameter parameter3 = new ReportParameter("ReportParameterFechaFin", parametroFechaFin);
                

                // Each name must match a parameter declared in ReporteResumenVentasEDSPorDia.rdlc.
                ReportViewerPrincipal.LocalReport.SetParameters(parameter1);
                ReportViewerPrincipal.LocalReport.SetParameters(parameter2);
                ReportViewerPrincipal.LocalReport.SetParameters(parameter3);
                
                // Tables bind by position, so the query must return them in this order: payment
                // method, client, product, position, shift. Any DataSet that has tables is
                // expected to hold all five.
                ReportDataSource reportDatasourceVentasFormaPago = new ReportDataSource("DataSetVentasFormaPago", dataSetReporteMix.Tables[0]);
                ReportDataSource reportDatasourceVentasCliente = new ReportDataSource("DataSetVentasCliente", dataSetReporteMix.Tables[1]);
                ReportDataSource reportDatasourceVentasProducto = new ReportDataSource("DataSetVentasProducto", dataSetReporteMix.Tables[2]);
                ReportDataSource reportDatasourceVentasPorPosicion = new ReportDataSource("DataSetVentasPorPosicion", dataSetReporteMix.Tables[3]);
                ReportDataSource reportDatasourceVentasPorTurno = new ReportDataSource("DataSetVentasPorTurno", dataSetReporteMix.Tables[4]);
                
                ReportViewerPrincipal.LocalReport.DataSources.Clear();

                ReportViewerPrincipal.LocalReport.DataSources.Add(reportDatasourceVentasFormaPago);
                ReportViewerPrincipal.LocalReport.DataSources.Add(reportDatasourceVentasCliente);
                ReportViewerPrincipal.LocalReport.DataSources.Add(reportDatasourceVentasProducto);
                ReportViewerPrincipal.LocalReport.DataSources.Add(reportDatasourceVentasPorPosicion);
                ReportViewerPrincipal.LocalReport.DataSources.Add(reportDatasourceVentasPorTurno);

                ReportViewerPrincipal.LocalReport.Refresh();

            }
            else
            {
                LabelMensaje.Text = "No se han encontrado resultados para su consulta";
            }


        }

        protected void LinkButtonObtenerTurnos_Click(object sender, EventArgs e)
        {
            // Only the opening-shift list is reloaded for the typed date; the closing list keeps
            // its current shifts.
            fechaFiltro = Convert.ToDateTime(TextBoxFecha.Text);
            TraerTurnoAperturaPorEstacionYFechaInicial(idEstacionGlobal, fechaFiltro);

        }

        protected void LinkButtonObtenerTurnos1_Click(object sender, EventArgs e)
        {
            // Reloads only the closing-shift list, so the two ends of the range can come from
            // different days.
            fechaFiltro = Convert.ToDateTime(TextBoxFecha1.Text);
            TraerTurnoAperturaPorEstacionYFechaFinal(idEstacionGlobal, fechaFiltro);
        }

        private void TraerTurnoAperturaPorEstacionYFechaInicial(int idEstacion, DateTime fecha)
        {
            List<Turno> lsTurno = new List<Turno>();
            reporteBL = new ReporteBL();

            lsTurno = reporteBL.TraerTurnosPorEstacionYFecha(idEstacion, fecha);

            // Clearing first keeps the items of an earlier date from piling up when the list is
            // reloaded.
            DropDownListTurnoApertura.Items.Clear();

            foreach (Turno item in lsTurno)
            {
                // The item text carries the opening date as its fourth semicolon-separated part,
                // which the consult handler reads back; the item value holds idTurno.
                string texto = item.idTurnoLocal + ";" + item.idIslero + ";" + item.nombres + " " + item.apellidos + ";" + item.fechaApertura.ToString("yyyy-MM-dd HH:mm:ss");//Nùmero de turno + tarjeta identificación + nombre + fechaInicio
                string id = item.idTurno.ToString();
                DropDownListTurnoApertura.Items.Add(new ListItem(texto, id));                
            }

            // The placeholder goes in at index 0 and is selected, so a freshly loaded list has no
            // shift chosen.
            DropDownListTurnoApertura.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListTurnoApertura.SelectedValue = "-1";

        }

        private void TraerTurnoAperturaPorEstacionYFechaFinal(int idEstacion, DateTime fecha)
        {
            List<Turno> lsTurno = new List<Turno>();
            reporteBL = new ReporteBL();

            lsTurno = reporteBL.TraerTurnosPorEstacionYFecha(idEstacion, fecha);

            DropDownListTurnoCierre.Items.Clear();

            foreach (Turno item in lsTurno)
            {
                // Only closed shifts can end the range, and their item text carries the closing
                // date in place of the opening date.
                if (item.fechaCierre.Year != 1)//Si es igual a uno significa que es nulo, no tiene la fecha final
                {
                    string texto = item.idTurnoLocal + ";" + item.idIslero + ";" + item.nombres + " " + item.apellidos + ";" + item.fechaCierre.ToString("yyyy-MM-dd HH:mm:ss");//Nùmero de turno + tarjeta identificación + nombre + fechaCierre
                    string id = item.idTurno.ToString();
                    DropDownListTurnoCierre.Items.Add(new ListItem(texto, id));
                }
            }

            DropDownListTurnoCierre.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListTurnoCierre.SelectedValue = "-1";

        }

        private DataSet TraerReporte(int idEstacion, DateTime fechaInicioTurno, DateTime fechaFinTurno)
        {
            try
            {
                ReporteBL reporteBl = new ReporteBL();
                DataSet dataSetReporte = reporteBl.TraerReporteResumenVentasEDSPorDia(idEstacion, fechaInicioTurno, fechaFinTurno);
                return dataSetReporte;
            }
            catch (Exception ex)
            {
                // The exception is dropped and an empty DataSet is returned, which the caller
                // shows as no results.
                return new DataSet();
            }


        }
    }
}
