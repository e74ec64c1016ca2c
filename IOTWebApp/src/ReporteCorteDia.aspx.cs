/*
 * Lets a user pick a day, lists that day's cuts for the session's station, then renders a
 * four-table report for the chosen cut. Access needs a session whose station modules include
 * "RFULL". The cut list is loaded for today on the first visit and reloaded whenever the date box
 * text changes. The cut dropdown label carries the id, opening and closing times joined by " - ".
 * The click handler splits that label to get the cut's time window, which is the range passed to
 * ReporteBL.
 */
using AjaxControlToolkit;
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
    public partial class ReporteCorteDia : System.Web.UI.Page
    {
        private string corte;
        private DateTime fechaInicial;
        private DateTime fechaFinal;

        private ReporteBL reporteBL;
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            //verificar que el usuario tenga un modulo activo
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("RFULL"))
            {
                // The single-argument Redirect ends the response, so unauthorised requests never
                // reach the list loading below.
                Response.Redirect("LogOut.aspx");
            }

            if (!IsPostBack)
            {
                fechaInicial = DateTime.Now;
                fechaFinal = DateTime.Now;

                //mostrarse en los textos del calendario
                TextBoxFecha.Text = fechaInicial.ToString("yyyy-MM-dd");

                // Adding a zero TimeSpan to .Date keeps midnight. Adding 23:59:59 gives the day's
                // last whole second, so the range spans the full day.
                TimeSpan hora = new TimeSpan(00, 00, 00);
                TimeSpan horaFinal = new TimeSpan(23, 59, 59);


                fechaInicial = fechaInicial.Date + hora;
                fechaFinal = fechaFinal.Date + horaFinal;

                TraerCortesPorEstacionYFecha(sessionSky.IdEstacion, fechaInicial, fechaFinal);
            }
        }

        /// <summary>
        /// Runs when the date box text changes and posts back. It rebuilds the cut list for the new
        /// day with the same midnight-to-23:59:59 window as Page_Load.
        /// </summary>
        protected void TextBoxFecha_TextChanged(object sender, EventArgs e)
        {
            fechaInicial = Convert.ToDateTime(TextBoxFecha.Text);
            fechaFinal = Convert.ToDateTime(TextBoxFecha.Text);

            TimeSpan hora = new TimeSpan(00, 00, 00);
            TimeSpan horaFinal = new TimeSpan(23, 59, 59);


            fechaInicial = fechaInicial.Date + hora;
            fechaFinal = fechaFinal.Date + horaFinal;

            TraerCortesPorEstacionYFecha(sessionSky.IdEstacion, fechaInicial, fechaFinal);
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            LabelMensaje.Text = "";
            string nombreEstacion = sessionSky.NombreEstacion;

            //separar valor
            string[] cortes = DropDownListCorte.SelectedItem.ToString().Split('-');
            // The label text, not the value, is split here, because the value holds only
            // IdCorteLocal. A label like "7 - <opening> - <closing>" yields "7", " <opening> " and
            // " <closing> ". Convert.ToDateTime accepts the surrounding spaces.
            int idCorte = Convert.ToInt32(cortes[0]);
            DateTime idFechaInicialTemporal = Convert.ToDateTime(cortes[1]);
            DateTime idFechaFinalTemporal = Convert.ToDateTime(cortes[2]);

            // The report is queried by the cut's own opening and closing times, not by the whole
            // day.
            DataSet resultadoDataSet = TraerReporteCorteDia(sessionSky.IdEstacion, idFechaInicialTemporal, idFechaFinalTemporal);

            if (resultadoDataSet.Tables.Count > 0)
            {
                ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteCorteDia.rdlc");

                ReportParameter rp = new ReportParameter("ReportParameterEDS", nombreEstacion);
                ReportViewerPrincipal.LocalReport.SetParameters(rp);

                // Four tables are expected at fixed positions 0 to 3. Each name must match a
                // dataset in ReporteCorteDia.rdlc.
                ReportDataSource rdsCorte = new ReportDataSource("DataSetFechasCorte", resultadoDataSet.Tables[0]);
                ReportDataSource rdsResumenCorte = new ReportDataSource("DataSetResumenCorte", resultadoDataSet.Tables[1]);
                ReportDataSource rdsDetalleCorte = new ReportDataSource("DataSetDetalleCorte", resultadoDataSet.Tables[2]);
                ReportDataSource rdsCorteLecturas = new ReportDataSource("DataSetCorteLecturas", resultadoDataSet.Tables[3]);

                ReportViewerPrincipal.LocalReport.DataSources.Clear();
                ReportViewerPrincipal.LocalReport.DataSources.Add(rdsCorte);
                ReportViewerPrincipal.LocalReport.DataSources.Add(rdsDetalleCorte);
                ReportViewerPrincipal.LocalReport.DataSources.Add(rdsResumenCorte);
                ReportViewerPrincipal.LocalReport.DataSources.Add(rdsCorteLecturas);


                ReportViewerPrincipal.LocalReport.Refresh();
            }
            else
            {
                LabelMensaje.Text = "No se han encontrado resultados para su consulta";
            }
        }

        /// <summary>
        /// Clears the dropdown and rebuilds it from the cuts returned for the range. The
        /// placeholder is always added last at index 0, so it stays first even when no cuts come
        /// back.
        /// </summary>
        private void TraerCortesPorEstacionYFecha(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            List<Cortes> listaCortesEstacion; //guarda los cortes

            listaCortesEstacion = new List<Cortes>();
            reporteBL = new ReporteBL();

            listaCortesEstacion = reporteBL.TraerCortesPorEstacionYFecha(idEstacion, fechaInicial, fechaFinal);

            DropDownListCorte.Items.Clear();


            foreach (Cortes elemento in listaCortesEstacion)
            {
                string etiqueta = "";
                // The click handler relies on this exact " - " separated format to recover the
                // cut's time window.
                etiqueta = elemento.IdCorteLocal + " - " + elemento.FechaApertura + " - " + elemento.FechaCierre;

                string valor = "";
                valor = elemento.IdCorteLocal.ToString();
                DropDownListCorte.Items.Add(new ListItem(etiqueta, valor));
            }

            // Selecting "-1" makes the placeholder the default after every reload.
            DropDownListCorte.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            DropDownListCorte.SelectedValue = "-1";
        }

        /// <summary>
        /// Failures are swallowed into an empty DataSet, which the caller shows as "no results".
        /// </summary>
        private DataSet TraerReporteCorteDia(int idEstacion, DateTime fechaInicial, DateTime fechaFinal)
        {
            DataSet resultadoDataSet;
            try
            {
                ReporteBL reporteBL = new ReporteBL();
                resultadoDataSet = reporteBL.TraerReporteCorteDia(idEstacion, fechaInicial, fechaFinal);
                return resultadoDataSet;
            }
            catch (Exception)
            {
                return resultadoDataSet = new DataSet();
            }
        }
    }
}
