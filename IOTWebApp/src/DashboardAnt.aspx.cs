/*
 * Builds a daily station dashboard from one data set of seven tables fetched for a station and a
 * date. GenerarDashboard hands each table to a binder: one fills three total labels, one fills the
 * tanks grid, and the rest each write a script block into a Literal that loads Google Charts and
 * draws a chart into the element with the matching id. Page_Load runs it for today and the
 * session's station on first load, and LinkButtonConsultar runs it again for the date typed in the
 * text box. Each chart binder catches its own errors, so one bad table does not stop the binders
 * after it.
 */
using AjaxControlToolkit;
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class DashboardAnt : System.Web.UI.Page
    {

        /// <summary>
        /// These instance fields last only for one request: Page_Load sets them on first load and
        /// LinkButtonConsultar_Click sets them again on a postback, so they carry nothing between
        /// requests.
        /// </summary>
        DateTime fechaFiltroGlobal;
        int idEstacionGlobal;
        SessionSky sessionSky;



        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)(Session["SessionSky"]);

            // Without a session object the user is sent to LogOut.aspx; Redirect ends the
            // response, so the null object is never read below.
            if (sessionSky == null)
                Response.Redirect("LogOut.aspx");

            if (!this.Page.IsPostBack)
            {
                fechaFiltroGlobal = DateTime.Now;

                // The date goes into the text box as yyyy-MM-dd, which DateTime.TryParse in
                // LinkButtonConsultar_Click reads back on the next query.
                this.TextBoxFecha.Text = fechaFiltroGlobal.ToString("yyyy-MM-dd");

                idEstacionGlobal = sessionSky.IdEstacion;

                this.GenerarDashboard(idEstacionGlobal, fechaFiltroGlobal);                
            }
        }
        


        /// <summary>
        /// Draws a column chart of sales per hour with one series per product. dtProductos gives
        /// the series names from its Producto column, and each row of dtDatos must hold one hour
        /// value followed by one number per product, in the same order, because its values are
        /// written by position. With two products P1 and P2, a row holding 7, 12.5 and 3 becomes
        /// [7,12.5,3].
        /// </summary>
        private void BindChart_ComportamientoVentasPorHoras(DataTable dtProductos, DataTable dtDatos)
        {
            StringBuilder sbScript = new StringBuilder();

            try
            {
                // The script registers its draw function as the load callback, so the chart is
                // drawn only once the library has loaded in the browser.
                sbScript.Append(@"
                <script type='text/javascript'>      
                    // Load the Visualization API and the corechart package.
                    google.charts.load('current', {'packages':['corechart', 'bar']});      
                    
                    // Set a callback to run when the Google Visualization API is loaded.
                    google.charts.setOnLoadCallback(drawChart_ComportamientoVentasPorHoras);

                    // Callback that creates and populates a data table, instantiates the chart, passes in the data and draws it.
                    function drawChart_ComportamientoVentasPorHoras() 
                    {        
                        // Create the data table.                        
                        var data = new google.visualization.DataTable();
                        data.addColumn('number', 'Hora');");
                foreach (DataRow dr in dtProductos.Rows)
                {
                    // JavaScriptStringEncode escapes quotes and backslashes so the product name
                    // can sit inside the single-quoted script literal.
                    sbScript.Append("data.addColumn('number', '" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["Producto"])) + "');");
                }

                sbScript.Append("data.addRows([");
                foreach (DataRow dr in dtDatos.Rows)
                {                    
                    sbScript.Append("[");
                    // Values go into the script with the invariant culture and no quoting, so they
                    // must be numbers.
                    foreach (object o in dr.ItemArray)
                    {
                        // The invariant culture writes 12.5 as "12.5" even on a server whose
                        // culture uses a decimal comma, which would otherwise split the value into
                        // two array items.
                        sbScript.Append(Convert.ToString(o, CultureInfo.InvariantCulture) + ",");
                    }

                    // Drops the comma after the last value of the row before closing its bracket.
                    sbScript.Remove(sbScript.Length - 1, 1);
                    sbScript.Append("],");

                }
                // Drops the comma after the last row so the rows array closes as valid script.
                sbScript.Remove(sbScript.Length - 1, 1);
                sbScript.Append("]);");

                // vAxis minValue 0 keeps the volume axis starting at zero even when every value is
                // large.
                sbScript.Append(@"
                        // Set chart options
                        var options = {                                                                                    
                            hAxis: {title: 'Hora'},
                            vAxis: {title: 'Volumen (G)', minValue: 0},
                            legend: { position: 'top', alignment: 'center' } 
                        };

                        // Instantiate and draw our chart, passing in some options.
                        var chart = new google.visualization.ColumnChart(document.getElementById('Chart_ComportamientoVentasPorHoras'));
                        chart.draw(data, options);
                    }
                </script>");

                // The literal puts the script into the page; its function draws into the element
                // with id Chart_ComportamientoVentasPorHoras, which the markup must provide.
                LiteralScripts_ComportamientoVentasPorHoras.Text = sbScript.ToString();
            }
            catch (Exception exUser)
            {
                // Any failure, such as a missing column, leaves the literal unchanged; the finally
                // block still runs.
                return;
            }
            finally
            {
                dtDatos.Dispose();
                sbScript.Clear();
            }
        }

        /// <summary>
        /// Binds the tank status table straight to the grid; a binding error is swallowed so the
        /// dashboard still renders.
        /// </summary>
        private void BindChart_EstadoTanques(DataTable dtDatos)
        {
            try
            {
                GridViewTanques.DataSource = dtDatos;
                GridViewTanques.DataBind();
            }
            catch
            { }
        }

        /// <summary>
        /// Horizontal bar chart of money per islero: each row of dtDatos gives an Islero name and a
        /// Dinero amount, so a row holding "A" and 1500.5 is written as ['A', 1500.5].
        /// </summary>
        private void BindChart_TopIsleros(DataTable dtDatos)
        {
            StringBuilder sbScript = new StringBuilder();

            try
            {
                sbScript.Append(@"
                    <script type='text/javascript'>      
                    
                    // Load the Visualization API and the corechart package.
                    google.charts.load('current', {'packages':['corechart']});      
                    
                    // Set a callback to run when the Google Visualization API is loaded.
                    google.charts.setOnLoadCallback(drawChart_TopIsleros);

                    // Callback that creates and populates a data table, instantiates the chart, passes in the data and draws it.
                    function drawChart_TopIsleros() 
                    {        
                        // Create the data table.
                        var data = new google.visualization.DataTable();
                        data.addColumn('string', 'Islero');
                        data.addColumn('number', 'Dinero');                        
                        data.addRows([");
                foreach (DataRow dr in dtDatos.Rows)
                {
                    // The name is encoded for a single-quoted literal, and the amount goes in bare
                    // with the invariant culture so it stays a number in the script.
                    sbScript.Append("['" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["Islero"])) + "', " + Convert.ToString(dr["Dinero"], CultureInfo.InvariantCulture) + "],");
                }
                // Removes the comma after the last row before the array is closed.
                sbScript.Remove(sbScript.Length - 1, 1);
                sbScript.Append("]);");

                sbScript.Append(@"
                        // Set chart options
                        var options = {                             
                            vAxis: { title: 'Islero'},                               
                            seriesType: 'bars',                             
                            legend: { position: 'bottom', alignment: 'center' }, 
                            bars: 'horizontal'        
                            
                        }; 

                        // Instantiate and draw our chart, passing in some options.
                        var chart = new google.visualization.BarChart(document.getElementById('Chart_TopIsleros'));
                        chart.draw(data, options);
                    }
                </script>");

                // The drawing function targets the element with id Chart_TopIsleros.
                LiteralScripts_TopIsleros.Text = sbScript.ToString();
            }
            catch (Exception exUser)
            {
                return;
            }
            finally
            {
                dtDatos.Dispose();
                sbScript.Clear();
            }
        }

        /// <summary>
        /// Same pattern as BindChart_TopIsleros, plotting the Volumen of each Posicion into
        /// Chart_TopPosiciones.
        /// </summary>
        private void BindChart_TopPosiciones(DataTable dtDatos)
        {
            StringBuilder sbScript = new StringBuilder();

            try
            {
                sbScript.Append(@"
                    <script type='text/javascript'>      
                    
                    // Load the Visualization API and the corechart package.
                    google.charts.load('current', {'packages':['bar']});      
                    
                    // Set a callback to run when the Google Visualization API is loaded.
                    google.charts.setOnLoadCallback(drawChart_TopPosiciones);

                    // Callback that creates and populates a data table, instantiates the chart, passes in the data and draws it.
                    function drawChart_TopPosiciones() 
                    {        
                        // Create the data table.
                        var data = new google.visualization.DataTable();
                        data.addColumn('string', 'Posición');
                        data.addColumn('number', 'Volumen');                                    
                        data.addRows([");
                foreach (DataRow dr in dtDatos.Rows)
                {
                    // Posicion is encoded as a string label and Volumen written as an
                    // invariant-culture number.
                    sbScript.Append("['" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["Posicion"])) + "', " + Convert.ToString(dr["Volumen"], CultureInfo.InvariantCulture) + "],");
                }
                sbScript.Remove(sbScript.Length - 1, 1);
                sbScript.Append("]);");

                sbScript.Append(@"
                        // Set chart options
                        var options = {                             
                            vAxis: { title: 'Posición'},                               
                            seriesType: 'bars',                             
                            legend: { position: 'bottom', alignment: 'center' },    
                            bars: 'horizontal'                              
                        }; 

                        // Instantiate and draw our chart, passing in some options.
                        var chart = new google.visualization.BarChart(document.getElementById('Chart_TopPosiciones'));
                        chart.draw(data, options);
                    }
                </script>");

                LiteralScripts_TopPosiciones.Text = sbScript.ToString();
            }
            catch (Exception exUser)
            {
                return;
            }
            finally
            {
                dtDatos.Dispose();
                sbScript.Clear();
            }

        }

        /// <summary>
        /// Donut chart (pieHole 0.4) of Cantidad per Producto, taken from the rows of dtDatos.
        /// </summary>
        private void BindChart_VentasEnCantidad(DataTable dtProductosColores, DataTable dtDatos)
        {
            StringBuilder sbScript = new StringBuilder();

            try
            {
                sbScript.Append(@"
                    <script type='text/javascript'>      
                    
                    // Load the Visualization API and the corechart package.
                    google.charts.load('current', {'packages':['corechart']});      
                    
                    // Set a callback to run when the Google Visualization API is loaded.
                    google.charts.setOnLoadCallback(drawChart_VentasEnCantidad);

                    // Callback that creates and populates a data table, instantiates the chart, passes in the data and draws it.
                    function drawChart_VentasEnCantidad() 
                    {        
                        // Create the data table.
                        var data = new google.visualization.DataTable();
                        data.addColumn('string', 'Producto');
                        data.addColumn('number', 'Cantidad');
                        data.addRows([");
                // The same table also gives Dinero and Volumen to the next two binders and to the
                // totals, so it must carry all four columns.
                foreach (DataRow dr in dtDatos.Rows)
                {
                    sbScript.Append("['" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["Producto"])) + "', " + Convert.ToString(dr["Cantidad"], CultureInfo.InvariantCulture) + "],");
                }
                sbScript.Remove(sbScript.Length - 1, 1);
                sbScript.Append("]);");

                // pieSliceText 'value' prints the raw number on each slice instead of a
                // percentage.
                sbScript.Append(@"
                        // Set chart options
                        var options = {                                                        
                            pieHole: 0.4,                                   
                            legend: { position: 'bottom' },
                            pieSliceText: 'value' 
                        };

                        // Instantiate and draw our chart, passing in some options.
                        var chart = new google.visualization.PieChart(document.getElementById('Chart_VentasEnCantidad'));
                        chart.draw(data, options);
                    }
                </script>");

                LiteralScripts_VentasEnCantidad.Text = sbScript.ToString();
            }
            catch (Exception exUser)
            {
                return;
            }
            finally
            {
                dtDatos.Dispose();
                sbScript.Clear();
            }
        }

        /// <summary>
        /// Same donut pattern on the same rows, using Dinero as the slice value and drawing into
        /// Chart_VentasEnDinero.
        /// </summary>
        private void BindChart_VentasEnDinero(DataTable dtProductosColores, DataTable dtDatos)
        {
            StringBuilder sbScript = new StringBuilder();

            try
            {
                sbScript.Append(@"
                <script type='text/javascript'>      
                    // Load the Visualization API and the corechart package.
                    google.charts.load('current', {'packages':['corechart']});      
                    
                    // Set a callback to run when the Google Visualization API is loaded.
                    google.charts.setOnLoadCallback(drawChart_VentasEnDinero);

                    // Callback that creates and populates a data table, instantiates the chart, passes in the data and draws it.
                    function drawChart_VentasEnDinero() 
                    {        
                        // Create the data table.
                        var data = new google.visualization.DataTable();
                        data.addColumn('string', 'Producto');
                        data.addColumn('number', 'Dinero');                       

                        data.addRows([");
                foreach (DataRow dr in dtDatos.Rows)
                {
                    sbScript.Append("['" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["Producto"])) + "', " + Convert.ToString(dr["Dinero"], CultureInfo.InvariantCulture) + "],");
                }
                sbScript.Remove(sbScript.Length - 1, 1);
                sbScript.Append("]);");

                sbScript.Append(@"
                        // Set chart options
                        var options = {                            
                            pieHole: 0.4,                            
                            legend: { position: 'bottom' },
                            pieSliceText: 'value' 
                        };

                        // Instantiate and draw our chart, passing in some options.
                        var chart = new google.visualization.PieChart(document.getElementById('Chart_VentasEnDinero'));
                        chart.draw(data, options);
                    }
                </script>");

                LiteralScripts_VentasEnDinero.Text = sbScript.ToString();
            }
            catch (Exception exUser)
            {
                return;
            }
            finally
            {
                dtDatos.Dispose();
                sbScript.Clear();
            }
        }

        /// <summary>
        /// Same again with Volumen; the three donuts differ only in the value column and the target
        /// element id.
        /// </summary>
        private void BindChart_VentasEnVolumen(DataTable dtProductosColores, DataTable dtDatos)
        {
            StringBuilder sbScript = new StringBuilder();

            try
            {
                sbScript.Append(@"
                <script type='text/javascript'>      
                    // Load the Visualization API and the corechart package.
                    google.charts.load('current', {'packages':['corechart']});      
                    
                    // Set a callback to run when the Google Visualization API is loaded.
                    google.charts.setOnLoadCallback(drawChart_VentasEnVolumen);

                    // Callback that creates and populates a data table, instantiates the chart, passes in the data and draws it.
                    function drawChart_VentasEnVolumen() 
                    {        
                        // Create the data table.
                        var data = new google.visualization.DataTable();
                        data.addColumn('string', 'Producto');
                        data.addColumn('number', 'Volumen');
                        data.addRows([");
                foreach (DataRow dr in dtDatos.Rows)
                {
                    sbScript.Append("['" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["Producto"])) + "', " + Convert.ToString(dr["Volumen"], CultureInfo.InvariantCulture) + "],");
                }
                sbScript.Remove(sbScript.Length - 1, 1);
                sbScript.Append("]);");

                sbScript.Append(@"
                        // Set chart options
                        var options = {                            
                            pieHole: 0.4,                               
                            legend: { position: 'bottom' },
                            pieSliceText: 'value' 
                        };

                        // Instantiate and draw our chart, passing in some options.
                        var chart = new google.visualization.PieChart(document.getElementById('Chart_VentasEnVolumen'));
                        chart.draw(data, options);
                    }
                </script>");

                LiteralScripts_VentasEnVolumen.Text = sbScript.ToString();
            }
            catch (Exception exUser)
            {
                return;
            }
            finally
            {
                dtDatos.Dispose();
                sbScript.Clear();
            }
        }

        /// <summary>
        /// Plain pie chart of money per payment method, built from the FormaPago and Dinero
        /// columns.
        /// </summary>
        private void BindChart_VentasPorFormaPago(DataTable dtDatos)
        {
            StringBuilder sbScript = new StringBuilder();

            try
            {
                sbScript.Append(@"
                    <script type='text/javascript'>      
                    
                    // Load the Visualization API and the corechart package.
                    google.charts.load('current', {'packages':['corechart']});      
                    
                    // Set a callback to run when the Google Visualization API is loaded.
                    google.charts.setOnLoadCallback(drawChart_VentasPorFormaPago);

                    // Callback that creates and populates a data table, instantiates the chart, passes in the data and draws it.
                    function drawChart_VentasPorFormaPago() 
                    {        
                        // Create the data table.
                        var data = new google.visualization.DataTable();
                        data.addColumn('string', 'FormaPago');
                        data.addColumn('number', 'Dinero');
                        data.addRows([");
                foreach (DataRow drFormasPago in dtDatos.Rows)
                {
                    // The payment method name is encoded for the single-quoted literal, and Dinero
                    // is written as a bare invariant-culture number.
                    sbScript.Append("['" + HttpUtility.JavaScriptStringEncode(Convert.ToString(drFormasPago["FormaPago"])) + "', " + Convert.ToString(drFormasPago["Dinero"], CultureInfo.InvariantCulture) + "],");
                }
                sbScript.Remove(sbScript.Length - 1, 1);
                sbScript.Append("]);");

                sbScript.Append(@"
                        // Set chart options
                        var options = {  
                            pieSliceText: 'value'                            
                        };

                        // Instantiate and draw our chart, passing in some options.
                        var chart = new google.visualization.PieChart(document.getElementById('Chart_VentasPorFormaPago'));
                        chart.draw(data, options);
                    }
                </script>");

                // The drawing function targets the element with id Chart_VentasPorFormaPago.
                LiteralScripts_VentasPorFormaPago.Text = sbScript.ToString();
            }
            catch (Exception exUser)
            {
                return;
            }
            finally
            {
                dtDatos.Dispose();
                sbScript.Clear();
            }
        }

        /// <summary>
        /// Sums every product row into three totals. Rows with Cantidad 3 and 5, Dinero 10.5 and 4,
        /// and Volumen 2.25 and 1.75 give 8, 14.5 shown as currency and 4 shown with the "N" number
        /// format, both in the server's current culture.
        /// </summary>
        private void BindData_VentasEnCatidadDineroVolumen(DataTable dtProductosColores, DataTable dtDatos)
        {
            int cantidad = 0;
            double dinero = 0, volumen = 0;

            foreach (DataRow dataRow in dtDatos.Rows)
            {
                cantidad += Convert.ToInt32(dataRow["Cantidad"]);
                dinero += Convert.ToDouble(dataRow["Dinero"]);
                volumen += Convert.ToDouble(dataRow["Volumen"]);
            }

            LabelCantidad.Text = cantidad.ToString();
            LabelDinero.Text = dinero.ToString("C");
            LabelVolumen.Text = volumen.ToString("N");
        }

        /// <summary>
        /// Fetches the seven tables and binds them by position: 0 products, 1 per-product totals, 2
        /// hourly sales, 3 isleros, 4 positions, 5 payment methods and 6 tanks. It returns false if
        /// any step throws, including a Tables access on an empty data set.
        /// </summary>
        private bool GenerarDashboard(int IdEstacion, DateTime Fecha)
        {
            DataSet dsResultado;

            try
            {
                dsResultado = this.TraerKPIsDashboardDiario(IdEstacion, Fecha);

                // The totals run first and are the only binder without a catch of their own, so a
                // bad value here, such as a DBNull amount, stops the method before any chart is
                // bound.
                this.BindData_VentasEnCatidadDineroVolumen(dsResultado.Tables[0], dsResultado.Tables[1]);
                this.BindChart_VentasEnCantidad(dsResultado.Tables[0], dsResultado.Tables[1]);
                this.BindChart_VentasEnDinero(dsResultado.Tables[0], dsResultado.Tables[1]);
                this.BindChart_VentasEnVolumen(dsResultado.Tables[0], dsResultado.Tables[1]);
                // The hourly chart takes table 0 for its series names and table 2 for its rows, so
                // each row of table 2 must have one column per row of table 0, plus the hour
                // column.
                this.BindChart_ComportamientoVentasPorHoras(dsResultado.Tables[0], dsResultado.Tables[2]);
                this.BindChart_TopIsleros(dsResultado.Tables[3]);
                this.BindChart_TopPosiciones(dsResultado.Tables[4]);
                this.BindChart_VentasPorFormaPago(dsResultado.Tables[5]);
                this.BindChart_EstadoTanques(dsResultado.Tables[6]);

                return true;
            }
            catch (Exception exUser)
            {
                return false;
            }
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            idEstacionGlobal = sessionSky.IdEstacion;

            // TryParse uses the server's current culture; a date it cannot read returns without
            // rebuilding anything.
            if (!DateTime.TryParse(TextBoxFecha.Text, out fechaFiltroGlobal))
                return;

            this.GenerarDashboard(idEstacionGlobal, fechaFiltroGlobal);
        }

        /// <summary>
        /// Any error from the business layer yields an empty DataSet, which makes GenerarDashboard
        /// fail on its first Tables access and return false.
        /// </summary>
        private DataSet TraerKPIsDashboardDiario(int IdEstacion, DateTime Fecha)
        {
            ReporteBL reporteBL;
            DataSet dsResultado;

            try
            {
                reporteBL = new ReporteBL();
                return dsResultado = reporteBL.TraerKPIsDashboardDiario(IdEstacion, Fecha);               
            }
            catch (Exception exUser)
            {
                return new DataSet();
            }            
        }
    }
}
