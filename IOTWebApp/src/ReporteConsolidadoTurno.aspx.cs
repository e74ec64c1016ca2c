/*
 * Shows a consolidated report for one shift at the current session's station. The first load fills
 * the shift list for today, and the date button reloads it for the typed date. Each list item
 * packs the local shift id, attendant id, attendant name and opening time into its text, separated
 * by ';', and holds the shift id as its value. The query button splits that text back apart and
 * fetches a five-table DataSet through ReporteBL. It then binds that data to a local RDLC report
 * with four parameters. Access needs the RFULL module in the session, or the user is sent to
 * LogOut.aspx.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IOTControl;
using Entidades;
using Microsoft.Reporting.WebForms;
using System.Data;

namespace IOTWebApp
{
    public partial class ReporteConsolidadoTurno : System.Web.UI.Page
    {
        #region Atributos
        /// <summary>
        /// Only set within one request; ASP.NET builds a new page object per request, so this value
        /// does not survive between postbacks.
        /// </summary>
        private DateTime fechaFiltro;
        /// <summary>
        /// Copied from the session on every load so the click handlers, which run after Page_Load,
        /// can use it.
        /// </summary>
        private int idEstacionGlobal;
        private ReporteBL reporteBL;

        private SessionSky sessionSky;
        #endregion
        #region Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {
            // Read on every request, postbacks included, because the event handlers below depend
            // on it.
            sessionSky = (SessionSky)Session["SessionSky"];
            idEstacionGlobal = sessionSky.IdEstacion;
            // Without the RFULL module the request is redirected; Response.Redirect(string) ends
            // the current response, so nothing below runs.
            if (!sessionSky.ModulosEstacion.Contains("RFULL"))
            {
                Response.Redirect("LogOut.aspx");
            }

            // Only the first GET sets today's date and builds the shift list; postbacks skip this,
            // so the user's choice is not reset before the click handlers run.
            if (!IsPostBack)
            {
                fechaFiltro = DateTime.Now;
                // The yyyy-MM-dd text is later joined with the shift's opening time and parsed
                // again with Convert.ToDateTime.
                TextBoxFecha.Text = fechaFiltro.ToString("yyyy-MM-dd");
                TraerTurnosPorEstacionYFecha(idEstacionGlobal, fechaFiltro);
            }
        }
        #endregion
        #region Metodos

        /// <summary>
        /// Any exception from the business layer becomes an empty DataSet with zero tables, which
        /// the caller reports as no results.
        /// </summary>
        private DataSet TraerReporte(int idEstacion,int idIslero,DateTime fechaInicioTurno, int idTurno) {
            try
            {
                // A new local ReporteBL is created per call; the field of the same name is not
                // touched here.
                ReporteBL reporteBL = new ReporteBL();
                return reporteBL.TraerReporteConsolidadoTurno(idEstacion, idIslero, fechaInicioTurno, idTurno);
            }
            catch (Exception)
            {
                return new DataSet();
            }

        }

        #endregion
        #region Eventos
        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            // Clears any message left over from a previous query.
            LabelMensaje.Text = "";


            // An item text like 12;7;First Last;06:00:00 splits into four parts; only indexes 0 to
            // 3 are read.
            String[] arrVal = DropDownListTurno.SelectedItem.Text.Split(';');
            if (arrVal.Length < 4)
            {
                LabelMensaje.Text = "Seleccione el turno";
                return;
            }
            String variableENtorno = sessionSky.NombreEstacion;
            // Index 0 holds the Turno's idTurnoLocal, which is shown in the report as the IdTurno
            // parameter.
            string idTurno = arrVal[0].ToString();
            string idIslero = arrVal[1].ToString();
            string nombreIslero = arrVal[2].ToString();
            // The selected value holds the Turno's idTurno, and that number is what the query
            // receives as the shift id.
            string idTurnoLocal = DropDownListTurno.SelectedValue;
            string horaInicioTurno = arrVal[3].ToString();
            // The shift start is the chosen date plus the opening time, e.g. "2024-05-10" + "
            // 06:00:00". The "Seleccionar" item has no ';', so querying without choosing a shift
            // stops above with a message.
            DataSet dsReporte = TraerReporte(idEstacionGlobal, Convert.ToInt32(idIslero), Convert.ToDateTime(TextBoxFecha.Text+" "+horaInicioTurno), Convert.ToInt32(idTurnoLocal));
            // The bindings below index Tables[0] to Tables[4], so a non-empty result must carry at
            // least five tables.
            if (dsReporte.Tables.Count > 0)
            {

                ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteConsolidadoTurno.rdlc");


                // Each parameter name must match one declared in the RDLC file.
                ReportParameter parameter1 = new ReportParameter("ReportParameterEDS", variableENtorno);
                ReportParameter parameter2 = new ReportParameter("ReportParameterIslero", nombreIslero);
                ReportParameter parameter3 = new ReportParameter("ReportParameterIdTurno",idTurno);
                ReportParameter parameter4 = new ReportParameter("ReportParameterTurno", horaInicioTurno);
                ReportViewerPrincipal.LocalReport.SetParameters(parameter1);
                ReportViewerPrincipal.LocalReport.SetParameters(parameter2);
                ReportViewerPrincipal.LocalReport.SetParameters(parameter3);
                ReportViewerPrincipal.LocalReport.SetParameters(parameter4);

                // Table positions map in order to these RDLC dataset names, so the business layer
                // must return the tables in this order.
                ReportDataSource ds1 = new ReportDataSource("DataSetVentasPorTurno", dsReporte.Tables[0]);
                ReportDataSource ds2 = new ReportDataSource("DataSetFormasPagoPorTurno", dsReporte.Tables[1]);
                ReportDataSource ds3 = new ReportDataSource("DataSetVentasCanastillaPorTurno", dsReporte.Tables[2]);
                ReportDataSource ds4 = new ReportDataSource("DataSetConsignacionesPorTurno", dsReporte.Tables[3]);
                ReportDataSource ds5 = new ReportDataSource("DataSetVentasPorPosicion", dsReporte.Tables[4]);
                // Clearing first keeps a repeated query from leaving earlier data sources next to
                // the new ones.
                ReportViewerPrincipal.LocalReport.DataSources.Clear();

                ReportViewerPrincipal.LocalReport.DataSources.Add(ds1);
                ReportViewerPrincipal.LocalReport.DataSources.Add(ds2);
                ReportViewerPrincipal.LocalReport.DataSources.Add(ds3);
                ReportViewerPrincipal.LocalReport.DataSources.Add(ds4);
                ReportViewerPrincipal.LocalReport.DataSources.Add(ds5);


                // Re-renders the viewer with the new parameters and data.
                ReportViewerPrincipal.LocalReport.Refresh();
            }
            else
            {
                LabelMensaje.Text = "No se han encontrado resultados para su consulta";            
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds the shift list for the typed date; Convert.ToDateTime throws a FormatException
        /// if the text cannot be parsed.
        /// </summary>
        protected void LinkButtonObtenerTurnos_Click(object sender, EventArgs e)
        {
            fechaFiltro = Convert.ToDateTime(TextBoxFecha.Text);
            TraerTurnosPorEstacionYFecha(idEstacionGlobal, fechaFiltro);

        }

        private void TraerTurnosPorEstacionYFecha(int idEstacion, DateTime fecha)
        { 
            List<Turno> lstTurnos = new List<Turno>();
            // Unlike TraerReporte, this assigns the page field.
            reporteBL = new ReporteBL();
            lstTurnos = reporteBL.TraerTurnosPorEstacionYFecha(idEstacion, fecha);
            // Clearing the old items keeps shifts from an earlier date out of the list.
            DropDownListTurno.Items.Clear();
            foreach (Turno t in lstTurnos)
            {
                // The opening time is kept to the second as HH:mm:ss so the query handler can
                // rebuild the shift start from it.
                string text = t.idTurnoLocal + ";" + t.idIslero +";"+t.nombres + " " + t.apellidos+ ";" + t.fechaApertura.ToString("HH:mm:ss");
                string value = t.idTurno.ToString();
                DropDownListTurno.Items.Add(new ListItem(text, value));
            }
            // The placeholder is added after the loop at index 0 and selected. A fresh list
            // therefore starts unselected, and a date with no shifts leaves only this item.
            DropDownListTurno.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListTurno.SelectedValue = "-1";
        }
    }
}
