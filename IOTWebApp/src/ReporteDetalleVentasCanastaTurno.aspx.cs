/*
 * Builds the basket sales detail for one shift on a chosen day at the session's station. Users
 * whose station modules lack "RFULL" are sent to LogOut.aspx. The shift list is loaded for today
 * on the first visit and reloaded for the typed date with a separate button. Each shift item's
 * label packs the local shift id, attendant id, attendant name and opening time separated by ';',
 * and its value holds the shift id. The query handler unpacks the label and builds the shift start
 * from the date box plus that time. It then passes these to ReporteBL and binds one table to the
 * viewer.
 */
using Entidades;
using IOTControl;
using Microsoft.Reporting.WebForms;
using System;
using System.Collections.Generic;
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
    public partial class ReporteDetalleVentasCanastaTurno : System.Web.UI.Page
    {
        /// <summary>
        /// This only carries a date within one request, from the page's initial load or from the
        /// text box, into TraerTurnosPorEstacionYFecha.
        /// </summary>
        private DateTime fechaFiltro;

        private int idEstacionGlobal;

        private ReporteBL reporteBL;
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The station id is copied here on every request so both click handlers can use it.
            sessionSky = (SessionSky)Session["SessionSky"];
            idEstacionGlobal = sessionSky.IdEstacion;

            //verificar que el usuario tenga un modulo activo
            if (!sessionSky.ModulosEstacion.Contains("RFULL"))
            {
                Response.Redirect("LogOut.aspx");
            }

            if (!IsPostBack)
            {
                fechaFiltro = DateTime.Now;

                //mostrarse en los textos del calendario
                TextBoxFecha.Text = fechaFiltro.ToString("yyyy-MM-dd");

                // This fills the shift dropdown for today only on the first visit. Later dates
                // need LinkButtonObtenerTurnos.
                TraerTurnosPorEstacionYFecha(idEstacionGlobal, fechaFiltro);
            }
        }

        /// <summary>
        /// Exceptions are swallowed into an empty DataSet, which reaches the user as the no-results
        /// message.
        /// </summary>
        private DataSet TraerReporte(int idEstacion, int idIslero, DateTime fechaInicioTurno, int idTurno)
        {
            DataSet resultadoDataSet;
            try
            {
                ReporteBL reporteBL = new ReporteBL();
                resultadoDataSet = reporteBL.TraerReporteDetalleVentasCanastaTurno(idEstacion, idIslero, fechaInicioTurno, idTurno);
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
            //separar valor
            string[] turnos = DropDownListTurno.SelectedItem.Text.Split(';');
            // The placeholder label "Seleccionar" splits into one part, so this check catches a
            // missing shift choice before any conversion runs.
            if (turnos.Length < 4)
            {
                LabelMensaje.Text = "Seleccione el turno";
                return;
            }

            string nombreEstacion = sessionSky.NombreEstacion;
            // Positions follow the label format built in TraerTurnosPorEstacionYFecha: 0 is the
            // local shift id, 1 the attendant id, 2 the full name and 3 the opening time.
            string idTurnoLocal = turnos[0];
            string idIslero = turnos[1];
            string nombreIslero = turnos[2];
            string idTurno = DropDownListTurno.SelectedValue;
            string horaTurno = turnos[3];

            // The start time is the text box date joined with the shift's opening time. A shift
            // opened at 06:00:00 gives that day at 06:00:00.
            DataSet resultadoDataSet = TraerReporte(idEstacionGlobal, Convert.ToInt32(idIslero),Convert.ToDateTime(TextBoxFecha.Text + " " + horaTurno), Convert.ToInt32(idTurno));

            if (resultadoDataSet.Tables.Count > 0)
            {
                ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteDetalleVentasCanastaTurno.rdlc");

                ReportParameter rp = new ReportParameter("ReportParameterEDS", nombreEstacion);
                ReportParameter rp2 = new ReportParameter("ReportParameterIslero", nombreIslero);
                ReportParameter rp3 = new ReportParameter("ReportParameterIdTurno", idTurnoLocal);
                ReportParameter rp4 = new ReportParameter("ReportParameterTurno", horaTurno);

                ReportViewerPrincipal.LocalReport.SetParameters(rp);
                ReportViewerPrincipal.LocalReport.SetParameters(rp2);
                ReportViewerPrincipal.LocalReport.SetParameters(rp3);
                ReportViewerPrincipal.LocalReport.SetParameters(rp4);

                // Only table 0 is bound. Its name must match the dataset in
                // ReporteDetalleVentasCanastaTurno.rdlc.
                ReportDataSource rds = new ReportDataSource("DataSetReporteDetalleVentasCanastaTurno", resultadoDataSet.Tables[0]);

                ReportViewerPrincipal.LocalReport.DataSources.Clear();
                ReportViewerPrincipal.LocalReport.DataSources.Add(rds);

                ReportViewerPrincipal.LocalReport.Refresh();
            }
            else
            {
                LabelMensaje.Text = "No se han encontrado resultados para su consulta";
            }
        }

        /// <summary>
        /// Reloads the shift list for whatever date is in the text box, discarding the current
        /// selection.
        /// </summary>
        protected void LinkButtonObtenerTurnos_Click(object sender, EventArgs e)
        {
            fechaFiltro = Convert.ToDateTime(TextBoxFecha.Text);
            TraerTurnosPorEstacionYFecha(idEstacionGlobal, fechaFiltro);
        }

        /// <summary>
        /// Clears and rebuilds the shift dropdown. The placeholder is inserted after the loop so it
        /// is at index 0 and selected even when no shifts exist.
        /// </summary>
        private void TraerTurnosPorEstacionYFecha(int idEstacion, DateTime fecha)
        {
            List<Turno> listaTurnosEstacion; //lista de todos los Turnos

            listaTurnosEstacion = new List<Turno>();
            reporteBL = new ReporteBL();

            listaTurnosEstacion = reporteBL.TraerTurnosPorEstacionYFecha(idEstacion, fecha);

            DropDownListTurno.Items.Clear();


            foreach (Turno elemento in listaTurnosEstacion)
            {
                string etiqueta = "";
                // The ';' separators and the HH:mm:ss time format are what
                // LinkButtonConsultar_Click splits and parses. Any change here must be matched
                // there.
                etiqueta = elemento.idTurnoLocal + ";" + elemento.idIslero+";"+elemento.nombres+" "+elemento.apellidos+";"+ elemento.fechaApertura.ToString("HH:mm:ss");

                string valor = "";
                valor = elemento.idTurno.ToString();
                DropDownListTurno.Items.Add(new ListItem(etiqueta, valor));
            }

            // The "-1" placeholder is the default selection after each reload.
            DropDownListTurno.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListTurno.SelectedValue = "-1";
        }
    }
}
