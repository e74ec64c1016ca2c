/*
 * Shows canastilla sales of the session's station in a local RDLC report, for a date-time range
 * and optionally for only some of its islands. Page_Load hides the error element on every request.
 * On first load it sets both date inputs to the current time and fills a check-box list with the
 * station's islands, all checked. The consult handler disables its button and validates the dates.
 * It then turns the checked islands into a comma-separated list or null, fetches the data through
 * TraerReporte and binds the first table when it has rows; every exit path turns the button back
 * on.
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
    public partial class ReporteVentasCanastillaFechas : Page
    {
        //Globales
        private int idEstacionGlobal;
        private ReporteBL reporteBL;
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            idEstacionGlobal = sessionSky.IdEstacion;

            ErrorMsg.Visible = false;

            if (!IsPostBack)
            {   
                //Inicializar FechaInicio y fecha fin con la fecha y hora actual
                TextBoxFechaInicial.Attributes["value"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                TextBoxFechaFinal.Attributes["value"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                TraerIslasEstacion(sessionSky.IdEstacion);
            }
        }

        private void TraerIslasEstacion(int idEstacion)
        {
            CanastillaBL consumibleCanBL = new CanastillaBL();
            List<Isla> lsIslasEstacion = consumibleCanBL.TraerIslasEstacion(idEstacion);

            List<KeyValuePair<int, string>> items = new List<KeyValuePair<int, string>>();
            foreach (var isla in lsIslasEstacion)
            {
                int key = isla.idIsla;
                // The island's local number is both the visible text and what the consult handler
                // sends as the filter; the key idIsla is only the item value.
                string value = isla.numeroLocal.ToString();
                items.Add(new KeyValuePair<int, string>(key, value));
            }
            // The sort below compares the numbers as strings, so island 10 is listed before island
            // 2.
            IslasList.Items.Clear();
            //Ordenar la colección por el valor
            IslasList.DataSource = items.OrderBy(item => item.Value);
            IslasList.DataValueField = "Key";
            IslasList.DataTextField = "Value";
            IslasList.DataBind();    
            
            //Marcar siempre todas las islas
             foreach (ListItem itm in IslasList.Items)
                itm.Selected = true;  

        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            // The button is turned off while the query runs and turned back on before each return
            // below, including the validation failures.
            LinkButtonConsultar.Enabled = false;            
            ErrorMsg.Visible = false;
            ErrorMsg.InnerText = "";

            string nombreEstacion = sessionSky.NombreEstacion;

            if (string.IsNullOrEmpty(TextBoxFechaInicial.Value) || string.IsNullOrEmpty(TextBoxFechaFinal.Value))
            {
                ErrorMsg.Visible = true;
                ErrorMsg.InnerText = "Debe ingresar los campos de fecha y hora completos según el formato indicado";
                LinkButtonConsultar.Enabled = true;
                LinkButtonConsultar.Focus();
                return;
            }

            // TryParse keeps unreadable text from throwing; the user instead gets a message naming
            // which date failed.
            if (!DateTime.TryParse(TextBoxFechaInicial.Attributes["value"], out DateTime fechaInicialValidacion))
            {
                ErrorMsg.Visible = true;
                ErrorMsg.InnerText = "No fue posible procesar la fecha inicial. Verifique y vuelva a intentar";
                LinkButtonConsultar.Enabled = true;
                LinkButtonConsultar.Focus();
                return;
            }

            if (!DateTime.TryParse(TextBoxFechaFinal.Attributes["value"], out DateTime fechaFinalValidacion))
            {
                ErrorMsg.Visible = true;
                ErrorMsg.InnerText = "No fue posible procesar la fecha final. Verifique y vuelva a intentar";
                LinkButtonConsultar.Enabled = true;
                LinkButtonConsultar.Focus();
                return;
            }

            // Equal start and end pass; only a start later than the end is rejected.
            if (fechaInicialValidacion > fechaFinalValidacion)
            {
                ErrorMsg.Visible = true;
                ErrorMsg.InnerText = "La fecha inicial debe ser inferior a la final";
                LinkButtonConsultar.Enabled = true;
                LinkButtonConsultar.Focus();
                return;
            }

            //Lista de islas seleccionadas
            string islasSeleccionadas = "";
            int numIslasSeleccionadas = 0;
            foreach(ListItem item in IslasList.Items)
            {
                if (item.Selected)
                {
                    ++numIslasSeleccionadas;
                    // For example, checking islands 1 and 3 out of four builds 1,3 with a trailing
                    // comma, which is removed below to give 1,3.
                    islasSeleccionadas = islasSeleccionadas + item.Text + ",";
                }
            }
            
            // All checked and none checked both send null instead of a list.
            if (numIslasSeleccionadas==IslasList.Items.Count || islasSeleccionadas.Length==0)
            {   //Saber si son todas
                islasSeleccionadas = null;
            }
            else
            {
                islasSeleccionadas = islasSeleccionadas.Remove(islasSeleccionadas.Length - 1);
            }

            DataSet dataSetReporte = TraerReporte(idEstacionGlobal, fechaInicialValidacion, fechaFinalValidacion, islasSeleccionadas);
            try
            {
                // The report is bound only when the first table has at least one row; an empty
                // DataSet from a failed query shows the same no-results message.
                if (dataSetReporte.Tables.Count > 0 && dataSetReporte.Tables[0].Rows.Count > 0)
                {
                    ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                    ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteVentasCanastillaFechas.rdlc");

                    ReportDataSource reportDataSource = new ReportDataSource("DataSetReporteVentaCanastillaFechas", dataSetReporte.Tables[0]);                    

                    ReportViewerPrincipal.LocalReport.DataSources.Clear();
                    ReportViewerPrincipal.LocalReport.DataSources.Add(reportDataSource);
                    this.ReportViewerPrincipal.LocalReport.Refresh();
                }
                else
                {
                    ErrorMsg.Visible = true;
                    ErrorMsg.InnerText = "No se han encontrado resultados para su consulta";
                }
            }
            catch (Exception ex)
            {
                // Errors while loading or binding the rdlc are shown as a generic message, and
                // control falls through to re-enable the button.
                ErrorMsg.Visible = true;
                ErrorMsg.InnerText = "Ocurrió un error al procesar su consulta. No fue posible traer la información";
            }

            LinkButtonConsultar.Enabled = true;
            LinkButtonConsultar.Focus();
        }

        private DataSet TraerReporte(int idEstacion, DateTime fechaInicioTurno, DateTime fechaFinTurno, string islas)
        {
            try
            {
                ReporteBL reporteBl = new ReporteBL();
                DataSet dataSetReporte = reporteBl.TraerReporteVentasCanastillaTurnos(idEstacion, fechaInicioTurno, fechaFinTurno, islas);
                return dataSetReporte;
            }
            catch (Exception ex)
            {
                // Any data-layer exception becomes an empty DataSet, so the caller reports it as
                // no results.
                return new DataSet();
            }


        }
    }
}
