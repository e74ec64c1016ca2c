/*
 * Builds a daily dashboard for one IdEstacion from a single DataSet returned by ReporteBL:
 * per-product totals, two pie charts with a 0.4 hole, and a horizontal bar chart per Islero. A
 * request without a SessionSky whose ModulosEstacion contains "CANAS" is sent to LogOut.aspx. The
 * first load uses today's date, and the query button runs the same path again with the date typed
 * in the textbox. Each chart method writes a complete script block into its own Literal; in the
 * browser that script loads Google Charts and draws into a fixed element id.
 */
using IOTControl;
using System;
using Entidades;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Globalization;
using System.Text;

namespace IOTWebApp
{
    public partial class DashboardCanastilla : System.Web.UI.Page
    {
        /// <summary>
        /// Date and station of the current query. The page instance is rebuilt on every request, so
        /// these fields do not survive a postback and each handler must set them again before use.
        /// </summary>
        DateTime fechaFiltroGlobal;
        int idEstacionGlobal;
        /// <summary>
        /// Session object read by Page_Load and used by the click handler within the same request.
        /// </summary>
        SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // Response.Redirect with its default argument ends the request by throwing
            // ThreadAbortException, so no code below runs when the session check fails.
            if (sessionSky == null || sessionSky.ModulosEstacion.Contains("CANAS") == false)
            {
                Response.Redirect("LogOut.aspx");
            }
            // Only the first request binds the dashboard. On later requests it is rebound only by
            // LinkButtonConsultar_Click.
            if (!Page.IsPostBack)
            {
                fechaFiltroGlobal = DateTime.Now;
                TextBoxFecha.Text = fechaFiltroGlobal.ToString("yyyy-MM-dd");
                idEstacionGlobal = sessionSky.IdEstacion;
                GenerarDashboard(idEstacionGlobal, fechaFiltroGlobal);
            }
        }
        /// <summary>
        /// Turns Tables[1] (columns Islero and Dinero) into a script that registers
        /// drawChart_TopIsleros with Google Charts and draws a horizontal bar chart into the
        /// element Chart_TopIsleros. If any exception occurs, it is swallowed and
        /// LiteralScripts_TopIsleros is not assigned.
        /// </summary>
        private void BindChart_TopIsleros(DataTable dtDatos)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.Append("\r\n                    <script type='text/javascript'>      \r\n                    \r\n                    // Load the Visualization API and the corechart package.\r\n                    google.charts.load('current', {'packages':['corechart']});      \r\n                    \r\n                    // Set a callback to run when the Google Visualization API is loaded.\r\n                    google.charts.setOnLoadCallback(drawChart_TopIsleros);\r\n\r\n                    // Callback that creates and populates a data table, instantiates the chart, passes in the data and draws it.\r\n                    function drawChart_TopIsleros() \r\n                    {        \r\n                        // Create the data table.\r\n                        var data = new google.visualization.DataTable();\r\n                        data.addColumn('string', 'Islero');\r\n                        data.addColumn('number', 'Dinero');                        \r\n                        data.addRows([");
                foreach (DataRow drFila in dtDatos.Rows)
                {
                    // JavaScriptStringEncode keeps quotes in a name from ending the string literal
                    // early. The invariant culture makes the decimal separator '.', so a row (A,
                    // 1500.5) becomes ['A', 1500.5], instead of a comma that would split the
                    // number into two array elements.
                    sb.Append("['" + System.Web.HttpUtility.JavaScriptStringEncode(Convert.ToString(drFila["Islero"])) + "', " + Convert.ToString(drFila["Dinero"], CultureInfo.InvariantCulture) + "],");
                }
                // Removes the comma after the last row. With no rows nothing is removed, and the
                // script ends up calling addRows([]).
                if (dtDatos.Rows.Count > 0)
                    sb.Remove(sb.Length - 1, 1);

                sb.Append("]);");

                // Options and the draw call close the function and the script tag opened above.
                // The id passed to getElementById must exist on the rendered page.
                sb.Append("\r\n                        // Set chart options\r\n                        var options = {                             \r\n                            vAxis: { title: 'Islero'},                               \r\n                            seriesType: 'bars',                             \r\n                            legend: { position: 'bottom', alignment: 'center' }, \r\n                            bars: 'horizontal'        \r\n                            \r\n                        }; \r\n\r\n                        // Instantiate and draw our chart, passing in some options.\r\n                        var chart = new google.visualization.BarChart(document.getElementById('Chart_TopIsleros'));\r\n                        chart.draw(data, options);\r\n                    }\r\n                </script>");

                LiteralScripts_TopIsleros.Text = sb.ToString();
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                dtDatos.Dispose();
                sb.Clear();
            }
        }
        /// <summary>
        /// Built the same way as the Islero chart, but from the product table's Producto and
        /// Cantidad columns. It is drawn as a pie chart with a 0.4 hole and raw values on the
        /// slices, into Chart_VentasEnCantidad.
        /// </summary>
        private void BindChart_VentasEnCantidad(DataTable dtDatos)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.Append("\r\n                    <script type='text/javascript'>      \r\n                    \r\n                    // Load the Visualization API and the corechart package.\r\n                    google.charts.load('current', {'packages':['corechart']});      \r\n                    \r\n                    // Set a callback to run when the Google Visualization API is loaded.\r\n                    google.charts.setOnLoadCallback(drawChart_VentasEnCantidad);\r\n\r\n                    // Callback that creates and populates a data table, instantiates the chart, passes in the data and draws it.\r\n                    function drawChart_VentasEnCantidad() \r\n                    {        \r\n                        // Create the data table.\r\n                        var data = new google.visualization.DataTable();\r\n                        data.addColumn('string', 'Producto');\r\n                        data.addColumn('number', 'Cantidad');\r\n                        data.addRows([");
                foreach (DataRow drFila in dtDatos.Rows)
                {
                    sb.Append("['" + System.Web.HttpUtility.JavaScriptStringEncode(Convert.ToString(drFila["Producto"])) + "', " + Convert.ToString(drFila["Cantidad"], CultureInfo.InvariantCulture) + "],");
                }
                if (dtDatos.Rows.Count > 0)
                    sb.Remove(sb.Length - 1, 1);

                sb.Append("]);");

                sb.Append("\r\n                        // Set chart options\r\n                        var options = {                                                        \r\n                            pieHole: 0.4,                                   \r\n                            legend: { position: 'bottom' },\r\n                            pieSliceText: 'value' \r\n                        };\r\n\r\n                        // Instantiate and draw our chart, passing in some options.\r\n                        var chart = new google.visualization.PieChart(document.getElementById('Chart_VentasEnCantidad'));\r\n                        chart.draw(data, options);\r\n                    }\r\n                </script>");

                LiteralScripts_VentasEnCantidad.Text = sb.ToString();
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                dtDatos.Dispose();
                sb.Clear();
            }
        }
        /// <summary>
        /// Same as the quantity pie, except that slices are sized by the product table's Dinero
        /// column and the chart is drawn into Chart_VentasEnDinero.
        /// </summary>
        private void BindChart_VentasEnDinero(DataTable dtDatos)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.Append("\r\n                <script type='text/javascript'>      \r\n                    // Load the Visualization API and the corechart package.\r\n                    google.charts.load('current', {'packages':['corechart']});      \r\n                    \r\n                    // Set a callback to run when the Google Visualization API is loaded.\r\n                    google.charts.setOnLoadCallback(drawChart_VentasEnDinero);\r\n\r\n                    // Callback that creates and populates a data table, instantiates the chart, passes in the data and draws it.\r\n                    function drawChart_VentasEnDinero() \r\n                    {        \r\n                        // Create the data table.\r\n                        var data = new google.visualization.DataTable();\r\n                        data.addColumn('string', 'Producto');\r\n                        data.addColumn('number', 'Dinero');                       \r\n\r\n                        data.addRows([");
                foreach (DataRow drFila in dtDatos.Rows)
                {
                    sb.Append("['" + System.Web.HttpUtility.JavaScriptStringEncode(Convert.ToString(drFila["Producto"])) + "', " + Convert.ToString(drFila["Dinero"], CultureInfo.InvariantCulture) + "],");
                }
                if (dtDatos.Rows.Count > 0)
                    sb.Remove(sb.Length - 1, 1);

                sb.Append("]);");

                sb.Append("\r\n                        // Set chart options\r\n                        var options = {                            \r\n                            pieHole: 0.4,                            \r\n                            legend: { position: 'bottom' },\r\n                            pieSliceText: 'value' \r\n                        };\r\n\r\n                        // Instantiate and draw our chart, passing in some options.\r\n                        var chart = new google.visualization.PieChart(document.getElementById('Chart_VentasEnDinero'));\r\n                        chart.draw(data, options);\r\n                    }\r\n                </script>");

                LiteralScripts_VentasEnDinero.Text = sb.ToString();
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                dtDatos.Dispose();
                sb.Clear();
            }
        }
        /// <summary>
        /// Sums Cantidad as Int32 and Dinero as double over every product row. For example, rows
        /// (3, 1000.5) and (2, 500) give 5 and 1500.5, with the amount shown in the current
        /// culture's currency format. An empty table shows 0 and a zero amount. A DBNull or
        /// non-numeric cell throws, and GenerarDashboard catches that before any chart is bound.
        /// </summary>
        private void BindData_VentasEnCatidadDinero(DataTable dtDatos)
        {
            Int32 intCantidad = 0;
            double dblDinero = 0;
            foreach (DataRow drFila in dtDatos.Rows)
            {
                intCantidad = intCantidad + Convert.ToInt32(drFila["Cantidad"]);
                dblDinero = dblDinero + Convert.ToDouble(drFila["Dinero"]);
            }

            LabelCantidad.Text = intCantidad.ToString();
            LabelDinero.Text = dblDinero.ToString("C");
        }
        /// <summary>
        /// Fetches the day's DataSet once and fans it out. Tables[0] feeds the totals and both pie
        /// charts, and Tables[1] feeds the bar chart. The steps run in order, so an exception in
        /// one skips the rest and the method returns false. This also happens when the fetch failed
        /// and returned an empty DataSet with no Tables[0]. Both callers discard the returned flag.
        /// </summary>
        private Boolean GenerarDashboard(Int32 IdEstacion, DateTime Fecha)
        {
            try
            {
                DataSet dsDashboardDiario = TraerKPIsDashboarCanastilladDiario(IdEstacion, Fecha);

                BindData_VentasEnCatidadDinero(dsDashboardDiario.Tables[0]);
                BindChart_VentasEnCantidad(dsDashboardDiario.Tables[0]);
                BindChart_VentasEnDinero(dsDashboardDiario.Tables[0]);
                BindChart_TopIsleros(dsDashboardDiario.Tables[1]);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            // Read again from the session because instance fields are not kept between requests.
            idEstacionGlobal = sessionSky.IdEstacion;
            // A date that does not parse returns without rebinding and without any message.
            if (!DateTime.TryParse(TextBoxFecha.Text, out fechaFiltroGlobal))
                return;
            GenerarDashboard(idEstacionGlobal, fechaFiltroGlobal);
        }
        /// <summary>
        /// Wraps ReporteBL so that any exception becomes an empty DataSet. GenerarDashboard then
        /// fails on the missing Tables[0] and returns false.
        /// </summary>
        private DataSet TraerKPIsDashboarCanastilladDiario(Int32 IdEstacion, DateTime Fecha)
        {
            try
            {
                ReporteBL reporteBl = new ReporteBL();
                return reporteBl.TraerKPIsDashboardCanastillaDiario(IdEstacion, Fecha);
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }
    }
}
