/*
 * Fleet fuel sales report page: the user picks a client (or all of them), a vehicle plate and a
 * date-time range, and the matching sales are rendered as a local RDLC report in
 * ReportViewerPrincipal. Page_Load turns away requests whose session lacks the FLOTL module and
 * fills the client list on the first load only. Choosing a client then fills the plate list. The
 * Consultar click builds the dates, picks the query from the client selection and the user's role,
 * and hands the first result table to a report method or shows a no-results message. Every handler
 * reads the sessionSky object that Page_Load takes from Session.
 */
using IOTControl;
using Microsoft.Reporting.WebForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using Entidades;

namespace IOTWebApp
{
    public partial class ReporteVentasCombustibleFlota : System.Web.UI.Page
    {
        /// <summary>
        /// Business-layer object for vehicle lookups; ASP.NET creates a new page instance per
        /// request, so this object is created per request too.
        /// </summary>
        VehiculoBL vehiculoBL = new VehiculoBL();
        /// <summary>
        /// Read from Session in Page_Load; postback event handlers run after Page_Load in the page
        /// lifecycle, so they can rely on it having been read.
        /// </summary>
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // Response.Redirect with one argument ends the response, so a request with no session,
            // or one without the FLOTL module, never reaches the code below or any event handler.
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("FLOTL"))
                Response.Redirect("LogOut.aspx");

            // Defaults and the client list are filled only on the first request; on postbacks the
            // controls keep their posted values, and rebinding here would discard the user's
            // selection.
            if (!IsPostBack)
            {
                // Both range ends start at the current time, formatted to whole seconds in the
                // same pattern the Consultar handler uses.
                TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                TraerClientesEDS(sessionSky.IdEstacion);
            }
        }

        protected void ComboBoxClienteEDS_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "-1" is the Seleccionar placeholder inserted by TraerClientesEDS, so picking it
            // leaves the plate list as it is.
            if (!ComboBoxClienteEDS.SelectedValue.Equals("-1"))
            {
                //Validar si corresponde a todos los clientes EDS
                if (ComboBoxClienteEDS.SelectedValue.Equals("-2"))
                {
                    if (sessionSky.UsuarioRegistrado.IdRolUsuario == "CLIC")
                        TraerVehiculosTodosLosClientesEDS(-1, sessionSky.UsuarioRegistrado.IdPropietarioEDS);
                    else
                        TraerVehiculosTodosLosClientesEDS(sessionSky.IdEstacion, -1);
                }
                else
                {
                    // Any other value is a client id bound from IdClienteEDS, so the conversion to
                    // int holds for every bound item.
                    int idClienteEDS = Convert.ToInt32(ComboBoxClienteEDS.SelectedValue);
                    TraerVehiculosPorClienteEDS(idClienteEDS);
                }

            }
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            // Clears an earlier no-results message, since the label keeps its text across
            // postbacks through view state.
            LabelMensaje.Text = "";
            // The visible client name, not its id, is what the single-client report prints as its
            // client parameter.
            string parameterClienteEDS = ComboBoxClienteEDS.SelectedItem.Text;

            // An emptied date box falls back to the current time instead of making DateTime.Parse
            // throw on an empty string.
            if (String.IsNullOrEmpty(TexBoxFechaIni.Value))
                TexBoxFechaIni.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            if (String.IsNullOrEmpty(TexBoxFechaFin.Value))
                TexBoxFechaFin.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // The parsed value is formatted back to whole seconds, and that one string is both
            // shown in the report and converted again for the query, so both see the same bounds;
            // a value typed with milliseconds loses them here.
            DateTime fechaIni = DateTime.Parse(TexBoxFechaIni.Value);
            var parameterFechaInicial = fechaIni.ToString("yyyy-MM-dd HH:mm:ss");

            DateTime fechaFin = DateTime.Parse(TexBoxFechaFin.Value);
            string parameterFechaFinal = fechaFin.ToString("yyyy-MM-dd HH:mm:ss");

            DataSet dsReport;

            if (ComboBoxClienteEDS.SelectedValue.Equals("-2"))
            {
                if (sessionSky.UsuarioRegistrado.IdRolUsuario == "CLIC")
                    dsReport = TraerReporteTodosLosClientes(-1, sessionSky.UsuarioRegistrado.IdPropietarioEDS,
                        ComboBoxPlaca.SelectedValue, Convert.ToDateTime(parameterFechaInicial), Convert.ToDateTime(parameterFechaFinal));
                else
                    dsReport = TraerReporteTodosLosClientes(sessionSky.IdEstacion, -1,
                        ComboBoxPlaca.SelectedValue, Convert.ToDateTime(parameterFechaInicial), Convert.ToDateTime(parameterFechaFinal));

                // TraerReporteTodosLosClientes returns an empty DataSet when the query throws, so
                // Tables.Count is checked before Tables[0]; that case ends in the no-results
                // message, just like an empty table.
                if (dsReport.Tables.Count > 0 && dsReport.Tables[0].Rows.Count > 0)
                    GenerarReporteTodosLosClientesEDS(parameterFechaInicial, parameterFechaFinal, dsReport);
                else
                    LabelMensaje.Text = "No se han encontrado resultados para su consulta";
            }
            else
            {
                // Any other selection is parsed as a client id, and the plate combo's value,
                // either a plate or Todas, is passed through unchanged.
                dsReport = TraerReporte(Convert.ToInt32(ComboBoxClienteEDS.SelectedValue), ComboBoxPlaca.SelectedValue, Convert.ToDateTime(parameterFechaInicial), Convert.ToDateTime(parameterFechaFinal));
                if (dsReport.Tables.Count > 0 && dsReport.Tables[0].Rows.Count > 0)
                    if (sessionSky.UsuarioRegistrado.IdRolUsuario != "CLIC")
                        GenerarReporteClienteCompartido(parameterClienteEDS, parameterFechaInicial, parameterFechaFinal, dsReport);
                    else
                        GenerarReporteClienteCompartido(parameterClienteEDS, parameterFechaInicial, parameterFechaFinal, dsReport);
                else
                    LabelMensaje.Text = "No se han encontrado resultados para su consulta";
            }
        }

        private void GenerarReporteClienteEDS(string parameterClienteEDS, string parameterFechaInicial, string parameterFechaFinal, DataSet dataSetReporte)
        {
            ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
            ReportViewerPrincipal.LocalReport.ReportPath =
                Server.MapPath("~/Reportes/ReporteVentasDetalladasPorClienteEDS.rdlc");

            //Parametros
            ReportParameter parameterEstacion = new ReportParameter("ReportparameterClienteEDS", parameterClienteEDS);
            ReportParameter parameterFInicial = new ReportParameter("ReportParameterFechaInicial", parameterFechaInicial);
            ReportParameter parameterFFinal = new ReportParameter("ReportParameterFechaFinal", parameterFechaFinal);
            ReportViewerPrincipal.LocalReport.SetParameters(parameterEstacion);
            ReportViewerPrincipal.LocalReport.SetParameters(parameterFInicial);
            ReportViewerPrincipal.LocalReport.SetParameters(parameterFFinal);

            //Datasource 
            ReportDataSource reportDataSource = new ReportDataSource("DataSetVentasDetalladasPorClienteEDS", dataSetReporte.Tables[0]);
            ReportViewerPrincipal.LocalReport.DataSources.Clear();
            ReportViewerPrincipal.LocalReport.DataSources.Add(reportDataSource);

            ReportViewerPrincipal.LocalReport.Refresh();
        }

        /// <summary>
        /// Loads the per-client report definition from the site's Reportes folder and renders the
        /// given first table with it. ReportPath is set before the parameters so they apply to this
        /// definition. Each parameter name and the data source name must match those declared in
        /// the .rdlc.
        /// </summary>
        private void GenerarReporteClienteCompartido(string parameterClienteEDS, string parameterFechaInicial, string parameterFechaFinal, DataSet dataSetReporte)
        {
            // Local mode renders the .rdlc inside the web process from the DataSet passed in,
            // without a report server.
            ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
            ReportViewerPrincipal.LocalReport.ReportPath =
                Server.MapPath("~/Reportes/ReporteVentasDetalladasPorClienteCompartido.rdlc");

            //Parametros
            ReportParameter parameterEstacion = new ReportParameter("ReportparameterClienteEDS", parameterClienteEDS);
            ReportParameter parameterFInicial = new ReportParameter("ReportParameterFechaInicial", parameterFechaInicial);
            ReportParameter parameterFFinal = new ReportParameter("ReportParameterFechaFinal", parameterFechaFinal);
            ReportViewerPrincipal.LocalReport.SetParameters(parameterEstacion);
            ReportViewerPrincipal.LocalReport.SetParameters(parameterFInicial);
            ReportViewerPrincipal.LocalReport.SetParameters(parameterFFinal);

            //Datasource 
            ReportDataSource reportDataSource = new ReportDataSource("DataSetVentasDetalladasPorClienteEDS", dataSetReporte.Tables[0]);
            // Clearing first keeps a data source from an earlier render on this viewer from
            // staying attached beside the new one.
            ReportViewerPrincipal.LocalReport.DataSources.Clear();
            ReportViewerPrincipal.LocalReport.DataSources.Add(reportDataSource);

            // Refresh makes the viewer render again with the new path, parameters and data.
            ReportViewerPrincipal.LocalReport.Refresh();
        }

        /// <summary>
        /// Renders the all-clients report. Unlike the single-client report it takes no client name,
        /// and its date parameters are named ReportParameterFechaInicio and ReportParameterFechaFin
        /// to match that .rdlc.
        /// </summary>
        private void GenerarReporteTodosLosClientesEDS(string parameterFechaInicial, string parameterFechaFinal, DataSet dataSetReporte)
        {
            ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
            ReportViewerPrincipal.LocalReport.ReportPath =
                Server.MapPath("~/Reportes/ReporteVentasDetalladasTodosLosClientesEDS.rdlc");

            //Parametros 
            ReportParameter parameterFInicial = new ReportParameter("ReportParameterFechaInicio", parameterFechaInicial);
            ReportParameter parameterFFinal = new ReportParameter("ReportParameterFechaFin", parameterFechaFinal);

            ReportViewerPrincipal.LocalReport.SetParameters(parameterFInicial);
            ReportViewerPrincipal.LocalReport.SetParameters(parameterFFinal);

            //Datasource 
            ReportDataSource reportDataSource = new ReportDataSource("DataSetVentasDetalladasTodosLosClientesEDS", dataSetReporte.Tables[0]);
            ReportViewerPrincipal.LocalReport.DataSources.Clear();
            ReportViewerPrincipal.LocalReport.DataSources.Add(reportDataSource);

            ReportViewerPrincipal.LocalReport.Refresh();
        }

        /// <summary>
        /// Fills the client combo on the first page load. A CLIC user sees the shared clients of
        /// their EDS owner whatever idEstacion is; other users see the clients of idEstacion.
        /// </summary>
        private void TraerClientesEDS(int idEstacion)
        {
            var clienteEDSBL = new ClienteEDSBL();
            List<ClienteEDS> lstClientes;

            //Si la estacion logueada es tipo cliente compartido asi cambie el id estacion se debe mostrar los propietarios propios
            if (sessionSky.UsuarioRegistrado.IdRolUsuario == "CLIC")
                lstClientes = clienteEDSBL.TraerClientesCompartidos(sessionSky.UsuarioRegistrado.IdPropietarioEDS);
            else
                lstClientes = clienteEDSBL.TraerClientesEDS(idEstacion);

            //Crear item para poblar DropDownList
            var items = new List<KeyValuePair<int, string>>();

            // Each client becomes an id/name pair so the combo can bind Key as the value and Value
            // as the text.
            foreach (var cliEDS in lstClientes)
            {
                var id = cliEDS.IdClienteEDS;
                var name = cliEDS.Nombre;
                items.Add(new KeyValuePair<int, string>(id, name));
            }

            ComboBoxClienteEDS.Items.Clear();
            // Sorted by name, so clients named Beta and Alfa bind as Alfa, Beta; the two
            // placeholders inserted below then push them to positions 2 and 3.
            ComboBoxClienteEDS.DataSource = items.OrderBy(item => item.Value);
            ComboBoxClienteEDS.DataValueField = "Key";
            ComboBoxClienteEDS.DataTextField = "Value";
            ComboBoxClienteEDS.DataBind();

            ComboBoxClienteEDS.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            ComboBoxClienteEDS.Items.Insert(1, new ListItem("Todos", "-2"));
            ComboBoxClienteEDS.SelectedValue = "-1";

            // The plate combo holds only the Seleccionar placeholder until a client is chosen.
            ComboBoxPlaca.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            ComboBoxPlaca.SelectedValue = "-1";
        }

        /// <summary>
        /// Fetches one client's sales for the plate and range; any exception yields an empty
        /// DataSet, which the caller reports as no results.
        /// </summary>
        private DataSet TraerReporte(int idClienteEDS, string placa, DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                var reporteBl = new ReporteBL();
                return reporteBl.TraerReporteVentasCombustibleFlota(idClienteEDS, placa, fechaInicio, fechaFin);
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Like TraerReporte but for all clients, scoped by idEstacion or by idPropietarioEDS with
        /// -1 in the other argument; failures also yield an empty DataSet.
        /// </summary>
        private DataSet TraerReporteTodosLosClientes(int idEstacion, int idPropietarioEDS, string placa, DateTime fechaInicio, DateTime fechaFin)
        {
            try
            {
                var reporteBl = new ReporteBL();
                return reporteBl.TraerReporteVentasCombustibleFlotaTodosLosClientes(idEstacion, idPropietarioEDS, placa, fechaInicio, fechaFin);
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

        /// <summary>
        /// Fills the plate combo with the client's vehicles, sorted, with each plate used as both
        /// value and text, after clearing any plates of a previously chosen client.
        /// </summary>
        private void TraerVehiculosPorClienteEDS(int idClienteEDS)
        {
            var lstvehiculos = vehiculoBL.TraerVehiculosPorClienteEDS(idClienteEDS);

            //Crear item para poblar DropDownList
            var items = new List<KeyValuePair<string, string>>();

            foreach (var vehiculo in lstvehiculos)
            {
                var placa = vehiculo.Placa;
                var placa1 = vehiculo.Placa;
                items.Add(new KeyValuePair<string, string>(placa, placa1));
            }

            ComboBoxPlaca.Items.Clear();
            ComboBoxPlaca.DataSource = items.OrderBy(item => item.Value);
            ComboBoxPlaca.DataValueField = "Key";
            ComboBoxPlaca.DataTextField = "Value";
            ComboBoxPlaca.DataBind();
            // Inserted after DataBind, which would otherwise replace them; Todas reaches the
            // report query as the literal plate value.
            ComboBoxPlaca.Items.Insert(0, new ListItem("Seleccionar", "-1"));
            ComboBoxPlaca.Items.Insert(1, new ListItem("Todas", "Todas"));
            ComboBoxPlaca.SelectedValue = "-1";
        }

        /// <summary>
        /// For all clients the only plate choice is Todas, and it is preselected so the query
        /// receives Todas as the plate.
        /// </summary>
        private void TraerVehiculosTodosLosClientesEDS(int idEstacion, int idPropietario)
        {
            ComboBoxPlaca.Items.Clear();
            ComboBoxPlaca.Items.Insert(0, new ListItem("Todas", "Todas"));
            ComboBoxPlaca.SelectedValue = "Todas";
        }
    }
}
