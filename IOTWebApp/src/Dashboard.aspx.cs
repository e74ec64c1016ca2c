/*
 * Builds a station dashboard by pulling inventory and sales reports for the station held in
 * session, then rendering each result as a Google Charts script or a text label. GenerarDashboard
 * collects the tables into a KPIsDashboard, calls it to process per-tank variations and estimate
 * days of inventory, and then passes each table to one BindChart or BindData method. Most bind
 * methods fill a script template by replacing #TablaDatos#, and sometimes #TablaEncabezadoDatos#,
 * with JavaScript array rows. They write the script into their own Literal, which draws into an
 * element found by an id named after the chart. Values written as script numbers use the invariant
 * culture, and text goes through HttpUtility.JavaScriptStringEncode. Most binds catch their own
 * errors, so a failure in one chart still lets the following binds run.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;

namespace IOTWebApp
{
    public partial class Dashboard : System.Web.UI.Page
    {
        /// <summary>
        /// Set at the start of every request in Page_Load. ASP.NET runs Page_Load before a
        /// control's postback event, so the refresh button's handler can rely on this field.
        /// </summary>
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The session entry is cast directly to SessionSky, and its IdEstacion selects the
            // station whose data the whole dashboard shows.
            sessionSky = (SessionSky)Session["SessionSky"];

            // Only the first GET builds the dashboard here. On a postback it is rebuilt only
            // through LinkButtonActualizar_Click.
            if (!this.Page.IsPostBack)
            {
                GenerarDashboard(sessionSky.IdEstacion);
            }
        }

        /// <summary>
        /// Renders a column chart that shows, for each product, the last variation and the
        /// accumulated variation in percent, with each bar annotated with its text. It expects the
        /// columns Producto, UltimaVariacion and VariacionAcumulada, holding fractions.
        /// </summary>
        private void BindChart_PorcentajeVariacionInventarioCombustible(DataTable dtDatos)
        {
            StringBuilder stbFragmentoCodigo = new StringBuilder();
            StringBuilder stbFragmentoCodigoDatos = new StringBuilder();

            try
            {
                // Series 0 and 1 are mapped to separate vertical axes so each percentage keeps its
                // own scale. The #TablaDatos# marker must stay in the template because the rows
                // built below replace it.
                stbFragmentoCodigo.Append(@"
                <script type='text/javascript'>      

                    // Load the Visualization API and the corechart package.
                    google.charts.load('current', {'packages':['corechart', 'bar']});
                    
                    // Set a callback to run when the Google Visualization API is loaded.
                    google.charts.setOnLoadCallback(drawChart_PorcentajeVariacionInventarioCombustible);

                    // Callback that creates and populates a data table, instantiates the chart, passes in the data and draws it.
                    function drawChart_PorcentajeVariacionInventarioCombustible() {
                            
                        // Create the data table.                        
                        var data = google.visualization.arrayToDataTable([
                            ['Producto', '% Ultima Variación', { role: 'annotation' }, '% Variación Acumulada', { role: 'annotation' }],
                            #TablaDatos#
                            ]);

                        // Set chart options
                        var options = {          
				            series: {
					            0: {targetAxisIndex: 0},
					            1: {targetAxisIndex: 1}
				            },          
				            vAxes: {					            
					            0: {title: '% Ultima Variación'},
					            1: {title: '% Variación Acumulada'}
				            }
				        };

                        // Instantiate and draw chart, passing in some options.
                        var chart = new google.visualization.ColumnChart(document.getElementById('Chart_PorcentajeVariacionInventarioCombustible'));
				        chart.draw(data, options);
                    };
                </script>");

                foreach (DataRow dr in dtDatos.Rows)
                {
                    // The encoding escapes quotes and backslashes, so a product name containing an
                    // apostrophe cannot close the single-quoted JavaScript string.
                    string producto = HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["Producto"]));
                    // Variations come as fractions and are scaled to percent, e.g. 0.0123 becomes
                    // "1.23". The F2 text is written straight into script as a number, so it is
                    // written with the invariant culture's '.' decimal separator.
                    string ultimaVariacion = (Convert.ToDecimal(dr["UltimaVariacion"]) * 100).ToString("F2", CultureInfo.InvariantCulture);
                    string variacionAcumulada = (Convert.ToDecimal(dr["VariacionAcumulada"]) * 100).ToString("F2", CultureInfo.InvariantCulture);

                    // Each row has five cells that match the header: the name, a {v, f} cell, the
                    // same text as an annotation, then the same pair for the accumulated value. In
                    // a {v, f} cell, v is the bar height and f is the text shown for it.
                    // UltimaVariacion -0.05 and VariacionAcumulada 0.1 give ['X', { v: -5.00, f:
                    // '-5.00%' }, '-5.00%', { v: 10.00, f: '10.00%' }, '10.00%'],
                    stbFragmentoCodigoDatos.Append(
                        "[" + "'" + producto + "', " +
                        "{ v: " + ultimaVariacion + ", f: '" + ultimaVariacion + "%' }" + ", " +
                        "'" + ultimaVariacion + "%', " +
                        "{ v: " + variacionAcumulada + ", f: '" + variacionAcumulada + "%' }" + ", " +
                        "'" + variacionAcumulada + "%'],");
                }

                // Drops the comma after the last row. With no rows the builder is empty, Remove
                // gets index -1 and throws, and the catch leaves the literal unassigned.
                stbFragmentoCodigoDatos.Remove(stbFragmentoCodigoDatos.Length - 1, 1);

                // The replacement happens only after every row is built, so a conversion error in
                // any row means no script is written at all.
                stbFragmentoCodigo.Replace("#TablaDatos#", stbFragmentoCodigoDatos.ToString());

                // A Literal writes its Text without encoding by default, so the script block
                // reaches the page as markup.
                LiteralScripts_PorcentajeVariacionInventarioCombustible.Text = stbFragmentoCodigo.ToString();
            }
            catch (Exception)
            {
            }
            finally
            {
                // The finally runs on success and on error alike, so the table passed in is always
                // disposed here.
                dtDatos.Dispose();
                stbFragmentoCodigo.Clear();
                stbFragmentoCodigoDatos.Clear();
            }
        }

        /// <summary>
        /// Draws a line chart of accumulated variation by day, with one line for each column after
        /// the first. Column 0 must be Día, because the header lists every column name but the
        /// value loop skips index 0.
        /// </summary>
        private void BindChart_PorcentajeVariacionAcumuladaInventarioCombustible(DataTable dtDatos)
        {
            StringBuilder stbFragmentoCodigo = new StringBuilder();
            StringBuilder stbFragmentoCodigoEncabezado = new StringBuilder();
            StringBuilder stbFragmentoCodigoDatos = new StringBuilder();

            try
            {
                stbFragmentoCodigo.Append(@"
		        <script type='text/javascript'>

                google.charts.load('current', { 'packages': ['corechart']});
			    google.charts.setOnLoadCallback(drawChart_PorcentajeVariacionAcumuladaInventarioCombustible);

			    function drawChart_PorcentajeVariacionAcumuladaInventarioCombustible(){        
                    var data = google.visualization.arrayToDataTable([
                        #TablaEncabezadoDatos#
                        #TablaDatos#
				    ]);

				    var options = {                 
					    curveType: 'function',
					    hAxis: { title: 'Día' },
					    legend: { alignment: 'center', position: 'top' },
					    vAxis: { title: '% Variación Acumulada' }
				    };

				    var chart = new google.visualization.LineChart(document.getElementById('Chart_PorcentajeVariacionAcumuladaInventarioCombustible'));

				    chart.draw(data, options);
			    }
		        </script>");

                // Each column name is added as 'name', and the list is closed with "], ". For
                // columns Día, A and B the header becomes ['Día', 'A', 'B', ], and JavaScript
                // accepts the trailing comma inside an array literal.
                stbFragmentoCodigoEncabezado.Append("[");

                foreach (DataColumn dc in dtDatos.Columns)
                {
                    stbFragmentoCodigoEncabezado.Append("'" + HttpUtility.JavaScriptStringEncode(dc.ColumnName) + "', ");
                }

                stbFragmentoCodigoEncabezado.Append("], ");

                stbFragmentoCodigo.Replace("#TablaEncabezadoDatos#", stbFragmentoCodigoEncabezado.ToString());

                foreach (DataRow dr in dtDatos.Rows)
                {
                    stbFragmentoCodigoDatos.Append("['" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["Día"])) + "', ");

                    // Starts at 1 because Día was already written as the row label. Every other
                    // column is treated as a fraction: 0.025 becomes { v: 2.50, f: '2.50%'}.
                    for (int i = 1; i < dr.ItemArray.Length; i++)
                    {
                        string valorFila = (Convert.ToDecimal(dr[i]) * 100).ToString("F2", CultureInfo.InvariantCulture);

                        stbFragmentoCodigoDatos.Append("{ v: " + valorFila + ", f: '" + valorFila + "%'}, ");
                    }

                    stbFragmentoCodigoDatos.Append("],");
                }

                // Removes the comma after the last row. Each row's inner cells end in ", " before
                // "]", which JavaScript accepts.
                stbFragmentoCodigoDatos.Remove(stbFragmentoCodigoDatos.Length - 1, 1);

                stbFragmentoCodigo.Replace("#TablaDatos#", stbFragmentoCodigoDatos.ToString());

                LiteralScripts_PorcentajeVariacionAcumuladaInventarioCombustible.Text = stbFragmentoCodigo.ToString();
            }
            catch (Exception)
            {
            }
            finally
            {
                dtDatos.Dispose();
                stbFragmentoCodigo.Clear();
                stbFragmentoCodigoEncabezado.Clear();
                stbFragmentoCodigoDatos.Clear();
            }
        }

        /// <summary>
        /// Draws one gauge per row instead of one shared chart, so each row gets its own script
        /// block with a callback and target id that end in the row index. Row 2, for example,
        /// registers drawChart_VolumenCombustible2 and draws into Chart_VolumenCombustible2. Rows
        /// need the columns Producto, VolumenCombustible and VolumenTanque.
        /// </summary>
        private void BindChart_VolumenCombustible(DataTable dtDatos)
        {
            StringBuilder stbFragmentoCodigo = new StringBuilder();

            try
            {
                for (int i = 0; i < dtDatos.Rows.Count; i++)
                {
                    stbFragmentoCodigo.Append(@"
                    <script type='text/javascript'>      

                    google.charts.load('current', { 'packages': ['gauge'] });
			        google.charts.setOnLoadCallback(drawChart_VolumenCombustible");
                    // The same index is added to the callback name here and to the function name
                    // below. The two must match, or setOnLoadCallback would refer to a function
                    // that is not defined.
                    stbFragmentoCodigo.Append(i.ToString());
                    stbFragmentoCodigo.Append(@");

			            function drawChart_VolumenCombustible");
                    stbFragmentoCodigo.Append(i.ToString());
                    stbFragmentoCodigo.Append(@"() {

				            var data = google.visualization.arrayToDataTable([
                                ['Label', 'Value'],");

                    // VolumenCombustible and VolumenTanque are written with the invariant culture,
                    // like the F2 values elsewhere.
                    stbFragmentoCodigo.Append("['" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dtDatos.Rows[i]["Producto"])) + "', " + Convert.ToString(dtDatos.Rows[i]["VolumenCombustible"], CultureInfo.InvariantCulture) + "]");

                    stbFragmentoCodigo.Append("]);");

                    stbFragmentoCodigo.Append(@"
				            var options = {	                                
                                width: 150, height: 150,
                                max: ");
                    // The gauge maximum is the row's tank capacity, so the needle shows how full
                    // that tank is on its own scale.
                    stbFragmentoCodigo.Append(Convert.ToString(dtDatos.Rows[i]["VolumenTanque"], CultureInfo.InvariantCulture) + ",");
                    stbFragmentoCodigo.Append(@"minorTicks: 5,					        
                                redFrom: 0, redTo: ");

                    // The red band runs from 0 up to 4% of capacity, so a capacity of 12000 gives
                    // redTo 480.
                    double redTo = Convert.ToDouble(dtDatos.Rows[i]["VolumenTanque"]) * 0.04;

                    // redTo is written with the invariant culture, so no comma separator breaks
                    // the options object.
                    stbFragmentoCodigo.Append(redTo.ToString(CultureInfo.InvariantCulture) + ",");
                    stbFragmentoCodigo.Append(@"yellowFrom: 10, yellowTo: 25,					        
				            };

				            var chart = new google.visualization.Gauge(document.getElementById('Chart_VolumenCombustible");
                    stbFragmentoCodigo.Append(i.ToString());
                    stbFragmentoCodigo.Append(@"'));

				            chart.draw(data, options);
                        }
                    </script>");
                }

                // After all the scripts, one container holds a div for each row. Both loops run
                // over Rows.Count, so every id looked up by a script has a matching div.
                stbFragmentoCodigo.Append("<div id='chart_div'>");

                for (int i = 0; i < dtDatos.Rows.Count; i++)
                {
                    stbFragmentoCodigo.Append("<div class='gauge' id='Chart_VolumenCombustible");
                    stbFragmentoCodigo.Append(i.ToString());
                    stbFragmentoCodigo.Append("'></div>");
                }

                stbFragmentoCodigo.Append("</div>");

                // An empty table produces only the empty container and no script.
                LiteralScripts_VolumenCombustible.Text = stbFragmentoCodigo.ToString();
            }
            catch (Exception)
            {
            }
            finally
            {
                dtDatos.Dispose();
                stbFragmentoCodigo.Clear();
            }
        }

        /// <summary>
        /// Draws a single gauge chart with one dial per tank, showing water height unscaled with
        /// two decimals. The maximum and the colour bands are fixed in the template rather than
        /// taken from the data. It expects the columns Tanque and AlturaAgua.
        /// </summary>
        private void BindChart_AlturaAguaTanques(DataTable dtDatos)
        {
            StringBuilder stbFragmentoCodigo = new StringBuilder();
            StringBuilder stbFragmentoCodigoDatos = new StringBuilder();

            try
            {
                stbFragmentoCodigo.Append(@"
                <script type='text/javascript'>      

                    google.charts.load('current', { 'packages': ['gauge'] });
			        google.charts.setOnLoadCallback(drawChart_AlturaAguaTanques);

			        function drawChart_AlturaAguaTanques() {

				        var data = google.visualization.arrayToDataTable([
				          ['Label', 'Value'],
                          #TablaDatos#
                          ]);
              
                        var options = {						                        
                            max: 8,
                            minorTicks: 5,
                            redFrom: 5, redTo: 8,
					        yellowFrom: 2, yellowTo: 5					        
				        };

				        var chart = new google.visualization.Gauge(document.getElementById('Chart_AlturaAguaTanques'));

				        chart.draw(data, options);
                    }
                </script>");

                foreach (DataRow dr in dtDatos.Rows)
                {
                    var tanque = HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["Tanque"]));
                    var alturaAgua = Convert.ToDecimal(dr["AlturaAgua"]).ToString("F2", CultureInfo.InvariantCulture);

                    // A tank T1 with height 0.354 adds ['T1', 0.35], to the data.
                    stbFragmentoCodigoDatos.Append("['" + tanque + "', " + alturaAgua + "],");
                }

                stbFragmentoCodigoDatos.Remove(stbFragmentoCodigoDatos.Length - 1, 1);

                stbFragmentoCodigo.Replace("#TablaDatos#", stbFragmentoCodigoDatos.ToString());

                LiteralScripts_AlturaAguaTanques.Text = stbFragmentoCodigo.ToString();
            }
            catch (Exception)
            {
            }
            finally
            {
                dtDatos.Dispose();
                stbFragmentoCodigo.Clear();
                stbFragmentoCodigoDatos.Clear();
            }
        }

        /// <summary>
        /// Draws a line chart of projected inventory by day, with one line for each column after
        /// Día. Unlike the variation charts, the values are not multiplied by 100 or given a
        /// percent label.
        /// </summary>
        private void BindChart_EstimacionDiasInventarioCombustible(DataTable dtDatos)
        {
            StringBuilder stbFragmentoCodigo = new StringBuilder();
            StringBuilder stbFragmentoCodigoEncabezado = new StringBuilder();
            StringBuilder stbFragmentoCodigoDatos = new StringBuilder();

            try
            {
                stbFragmentoCodigo.Append(@"
                <script type='text/javascript'>      

                    google.charts.load('current', { 'packages': ['corechart'] });
			        google.charts.setOnLoadCallback(drawChart_EstimacionDiasInventarioCombustible);

			        function drawChart_EstimacionDiasInventarioCombustible() {

				        var data = google.visualization.arrayToDataTable([                            
                            #TablaEncabezadoDatos#
                            #TablaDatos#
                            ]);                

				        var options = {					        
					        crosshair: { color: '#000', trigger: 'selection' },
					        hAxis: { title: 'Días', gridlines: { count: -1 } },
					        legend: { alignment: 'center', position: 'top' },
					        pointsVisible: true,
					        vAxis: { title: 'Inventario' }
				        };

				        var chart = new google.visualization.LineChart(document.getElementById('Chart_EstimacionDiasInventarioCombustible'));

				        chart.draw(data, options);
                    }
                </script>");

                // Builds the header from every column name in the same way as the
                // accumulated-variation chart, so column 0 must again be Día.
                stbFragmentoCodigoEncabezado.Append("[");

                foreach (DataColumn dc in dtDatos.Columns)
                {
                    stbFragmentoCodigoEncabezado.Append("'" + HttpUtility.JavaScriptStringEncode(dc.ColumnName) + "', ");
                }

                stbFragmentoCodigoEncabezado.Append("], ");

                stbFragmentoCodigo.Replace("#TablaEncabezadoDatos#", stbFragmentoCodigoEncabezado.ToString());

                foreach (DataRow dr in dtDatos.Rows)
                {
                    stbFragmentoCodigoDatos.Append("['" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["Día"])) + "', ");

                    // Values are written as bare numbers with two decimals: 1234.5 becomes
                    // 1234.50.
                    for (int i = 1; i < dr.ItemArray.Length; i++)
                    {
                        string valorFila = Convert.ToDecimal(dr[i]).ToString("F2", CultureInfo.InvariantCulture);

                        stbFragmentoCodigoDatos.Append(valorFila + ", ");
                    }

                    stbFragmentoCodigoDatos.Append("],");
                }

                // Removes the comma after the final row. As in the other templates, an empty table
                // makes this call throw and the literal stays unassigned.
                stbFragmentoCodigoDatos.Remove(stbFragmentoCodigoDatos.Length - 1, 1);

                stbFragmentoCodigo.Replace("#TablaDatos#", stbFragmentoCodigoDatos.ToString());

                LiteralScripts_EstimacionDiasInventarioCombustible.Text = stbFragmentoCodigo.ToString();
            }
            catch (Exception)
            {
            }
            finally
            {
                dtDatos.Dispose();
                stbFragmentoCodigo.Clear();
            }
        }

        /// <summary>
        /// Binds the summary table directly to the grid. This is the only bind that does not
        /// dispose its table, and any error during binding is discarded.
        /// </summary>
        private void BindData_ResumenEstimacionDiasInventarioCombustible(DataTable dtDatos)
        {
            try
            {
                GridViewResumenEstimacionDiasInventarioCombustible.DataSource = dtDatos;
                GridViewResumenEstimacionDiasInventarioCombustible.DataBind();
            }
            catch
            { }
        }

        /// <summary>
        /// Adds up transactions, money and volume over all rows for the three headline labels,
        /// without building a chart. There is no try block, so a value that cannot be converted
        /// throws out to GenerarDashboard, which then skips the binds that come after it.
        /// </summary>
        private void BindChart_VentasCombustibleEnTransaccionesDineroVolumen(DataTable dtDatos)
        {
            int sumTransacciones = 0;
            double sumDinero = 0;
            double sumVolumen = 0;

            foreach (DataRow dr in dtDatos.Rows)
            {
                sumTransacciones = sumTransacciones + Convert.ToInt32(dr["Transacciones"]);
                sumDinero = sumDinero + Convert.ToDouble(dr["Dinero"]);
                sumVolumen = sumVolumen + Convert.ToDouble(dr["Volumen"]);
            }

            // These are page labels rather than script, so they use the request's current culture.
            // Rows with 120 and 80 transactions show 200 with that culture's group separator,
            // money shows as whole currency and volume shows three decimals.
            LabelVentasCombustibleEnTransacciones.Text = sumTransacciones.ToString("N0");
            LabelVentasCombustibleEnDinero.Text = sumDinero.ToString("C0");            
            LabelVentasCombustibleEnVolumen.Text = sumVolumen.ToString("N3");
        }

        /// <summary>
        /// Draws a donut chart of transactions per product from the sales table. pieHole cuts the
        /// centre, and the labeled legend puts names beside the slices.
        /// </summary>
        private void BindChart_VentasCombustibleEnTransacciones(DataTable dtDatos)
        {
            StringBuilder stbFragmentoCodigo = new StringBuilder();

            try
            {
                stbFragmentoCodigo.Append(@"
		        <script type='text/javascript'>

                    google.charts.load('current', { 'packages': ['corechart']});
			        google.charts.setOnLoadCallback(drawChart_VentasCombustibleEnTransacciones);

			        function drawChart_VentasCombustibleEnTransacciones() {
                        var data = google.visualization.arrayToDataTable([
                            ['Producto', 'Transacciones'],");

                foreach (DataRow dr in dtDatos.Rows)
                {
                    // Transacciones goes through Convert.ToString with the invariant culture, so
                    // any decimal part is written with '.'.
                    stbFragmentoCodigo.Append("['" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["Producto"])) + "', " + Convert.ToString(dr["Transacciones"], CultureInfo.InvariantCulture) + "],");
                }

                // The header row in the template already ends with a comma. With no rows, this
                // call removes that comma instead, which leaves a valid array that holds only the
                // header.
                stbFragmentoCodigo.Remove(stbFragmentoCodigo.Length - 1, 1);

                stbFragmentoCodigo.Append("]);");

                stbFragmentoCodigo.Append(@"
    				    var options = {
                            legend: { position: 'labeled' },
					        pieHole: 0.4,
					        pieSliceText: 'none'
                        };

                        var chart = new google.visualization.PieChart(document.getElementById('Chart_VentasCombustibleEnTransacciones'));
                        chart.draw(data, options);
                    }
		        </script>");

                LiteralScripts_VentasCombustibleEnTransacciones.Text = stbFragmentoCodigo.ToString();
            }
            catch (Exception)
            {
            }
            finally
            {
                dtDatos.Dispose();
                stbFragmentoCodigo.Clear();
            }
        }

        /// <summary>
        /// Draws a donut chart of money by payment method, using the columns FormaPago and Dinero.
        /// The trailing-comma handling is the same as in the transactions chart.
        /// </summary>
        private void BindChart_VentasCombustiblePorFormaPago(DataTable dtDatos)
        {
            StringBuilder stbFragmentoCodigo = new StringBuilder();

            try
            {
                stbFragmentoCodigo.Append(@"
		        <script type='text/javascript'>

                    google.charts.load('current', { 'packages': ['corechart']});
			        google.charts.setOnLoadCallback(drawChart_VentasCombustiblePorFormaPago);

			        function drawChart_VentasCombustiblePorFormaPago() {
                        var data = google.visualization.arrayToDataTable([
                            ['Forma Pago', 'Dinero'],");

                foreach (DataRow dr in dtDatos.Rows)
                {
                    stbFragmentoCodigo.Append("['" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["FormaPago"])) + "', " + Convert.ToString(dr["Dinero"], CultureInfo.InvariantCulture) + "],");
                }

                stbFragmentoCodigo.Remove(stbFragmentoCodigo.Length - 1, 1);

                stbFragmentoCodigo.Append("]);");

                stbFragmentoCodigo.Append(@"
    				    var options = {
					        pieHole: 0.4
				        };

				        var chart = new google.visualization.PieChart(document.getElementById('Chart_VentasCombustiblePorFormaPago'));
				        chart.draw(data, options);
                    }
		        </script>");

                LiteralScripts_VentasCombustiblePorFormaPago.Text = stbFragmentoCodigo.ToString();
            }
            catch (Exception)
            {
            }
            finally
            {
                dtDatos.Dispose();
                stbFragmentoCodigo.Clear();
            }
        }

        /// <summary>
        /// Draws a donut chart of volume per product from the same sales table used for the
        /// transactions chart and the headline totals.
        /// </summary>
        private void BindChart_VentasCombustibleEnVolumen(DataTable dtDatos)
        {
            StringBuilder stbFragmentoCodigo = new StringBuilder();

            try
            {
                stbFragmentoCodigo.Append(@"
		        <script type='text/javascript'>

                    google.charts.load('current', { 'packages': ['corechart']});
			        google.charts.setOnLoadCallback(drawChart_VentasCombustibleEnVolumen);

			        function drawChart_VentasCombustibleEnVolumen() {
                        var data = google.visualization.arrayToDataTable([
                            ['Producto', 'Volumen'],");

                foreach (DataRow dr in dtDatos.Rows)
                {
                    stbFragmentoCodigo.Append("['" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["Producto"])) + "', " + Convert.ToString(dr["Volumen"], CultureInfo.InvariantCulture) + "],");
                }

                stbFragmentoCodigo.Remove(stbFragmentoCodigo.Length - 1, 1);

                stbFragmentoCodigo.Append("]);");

                stbFragmentoCodigo.Append(@"
    				    var options = {
                            legend: { position: 'labeled' },
					        pieHole: 0.4,
					        pieSliceText: 'none'
                        };

                        var chart = new google.visualization.PieChart(document.getElementById('Chart_VentasCombustibleEnVolumen'));
                        chart.draw(data, options);
                    }
		        </script>");

                LiteralScripts_VentasCombustibleEnVolumen.Text = stbFragmentoCodigo.ToString();
            }
            catch (Exception)
            {
            }
            finally
            {
                dtDatos.Dispose();
                stbFragmentoCodigo.Clear();
            }
        }

        /// <summary>
        /// Draws horizontal bars of sales money per Islero, with an annotation column that shows
        /// each amount in millions.
        /// </summary>
        private void BindChart_VentasCombustiblePorIslero(DataTable dtDatos)
        {
            StringBuilder stbFragmentoCodigo = new StringBuilder();

            try
            {
                stbFragmentoCodigo.Append(@"
		        <script type='text/javascript'>

                    google.charts.load('current', { 'packages': ['corechart']});
                    google.charts.setOnLoadCallback(drawChart_VentasCombustiblePorIslero);

			        function drawChart_VentasCombustiblePorIslero() {
				    var data = google.visualization.arrayToDataTable([
					    ['Vendedor', 'Venta ($)', { role: 'annotation' }],");

                foreach (DataRow dr in dtDatos.Rows)
                {
                    // Each comma just before the end of the "#,##0,," format divides the value by
                    // 1000, so 3,450,000 shows as 3M and 12,600,000 as 13M after rounding. Group
                    // separators follow the current culture.
                    stbFragmentoCodigo.Append("['" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["Islero"])) + "', " + Convert.ToString(dr["Dinero"], CultureInfo.InvariantCulture) + 
                        ", '" + Convert.ToDouble(dr["Dinero"]).ToString("#,##0,,M") + "'],");
                }

                stbFragmentoCodigo.Remove(stbFragmentoCodigo.Length - 1, 1);

                stbFragmentoCodigo.Append("]);");

                stbFragmentoCodigo.Append(@"
    				    var options = {
					        vAxis: { title: 'Vendedor' },
					        legend: { position: 'bottom', alignment: 'center' }
				        };

                        var chart = new google.visualization.BarChart(document.getElementById('Chart_VentasCombustiblePorIslero'));
                        chart.draw(data, options);
                    }
		        </script>");

                LiteralScripts_VentasCombustiblePorIslero.Text = stbFragmentoCodigo.ToString();
            }
            catch (Exception)
            {
            }
            finally
            {
                dtDatos.Dispose();
                stbFragmentoCodigo.Clear();
            }
        }

        /// <summary>
        /// Draws the same bar layout as the Islero chart, keyed by the Posicion column.
        /// </summary>
        private void BindChart_VentasCombustiblePorPosicion(DataTable dtDatos)
        {
            StringBuilder stbFragmentoCodigo = new StringBuilder();

            try
            {
                stbFragmentoCodigo.Append(@"
		        <script type='text/javascript'>

                    google.charts.load('current', { 'packages': ['corechart']});
                    google.charts.setOnLoadCallback(drawChart_VentasCombustiblePorPosicion);

			        function drawChart_VentasCombustiblePorPosicion() {
				    var data = google.visualization.arrayToDataTable([
					    ['Posición', 'Venta ($)', { role: 'annotation' }],");

                foreach (DataRow dr in dtDatos.Rows)
                {
                    stbFragmentoCodigo.Append("['" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["Posicion"])) + "', " + Convert.ToString(dr["Dinero"], CultureInfo.InvariantCulture) + 
                        ", '" + Convert.ToDouble(dr["Dinero"]).ToString("#,##0,,M") + "'],");
                }

                stbFragmentoCodigo.Remove(stbFragmentoCodigo.Length - 1, 1);

                stbFragmentoCodigo.Append("]);");

                stbFragmentoCodigo.Append(@"
    				    var options = {
					        vAxis: { title: 'Posición' },
					        legend: { position: 'bottom', alignment: 'center' }
				        };

                        var chart = new google.visualization.BarChart(document.getElementById('Chart_VentasCombustiblePorPosicion'));
                        chart.draw(data, options);
                    }
		        </script>");

                LiteralScripts_VentasCombustiblePorPosicion.Text = stbFragmentoCodigo.ToString();
            }
            catch (Exception)
            {
            }
            finally
            {
                dtDatos.Dispose();
                stbFragmentoCodigo.Clear();
            }
        }

        /// <summary>
        /// Draws the same bar layout again, keyed by the Cliente column.
        /// </summary>
        private void BindChart_VentasCombustiblePorCliente(DataTable dtDatos)
        {
            StringBuilder stbFragmentoCodigo = new StringBuilder();

            try
            {
                stbFragmentoCodigo.Append(@"
		        <script type='text/javascript'>

                    google.charts.load('current', { 'packages': ['corechart']});
                    google.charts.setOnLoadCallback(drawChart_VentasCombustiblePorCliente);

			        function drawChart_VentasCombustiblePorCliente() {
				    var data = google.visualization.arrayToDataTable([
					    ['Cliente', 'Venta ($)', { role: 'annotation' }],");

                foreach (DataRow dr in dtDatos.Rows)
                {
                    stbFragmentoCodigo.Append("['" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["Cliente"])) + "', " + Convert.ToString(dr["Dinero"], CultureInfo.InvariantCulture) + 
                        ", '" + Convert.ToDouble(dr["Dinero"]).ToString("#,##0,,M") + "'],");
                }

                stbFragmentoCodigo.Remove(stbFragmentoCodigo.Length - 1, 1);

                stbFragmentoCodigo.Append("]);");

                stbFragmentoCodigo.Append(@"
    				    var options = {
					        vAxis: { title: 'Cliente' },
					        legend: { position: 'bottom', alignment: 'center' }
				        };

                        var chart = new google.visualization.BarChart(document.getElementById('Chart_VentasCombustiblePorCliente'));
                        chart.draw(data, options);
                    }
		        </script>");

                LiteralScripts_VentasCombustiblePorCliente.Text = stbFragmentoCodigo.ToString();
            }
            catch (Exception)
            {
            }
            finally
            {
                dtDatos.Dispose();
                stbFragmentoCodigo.Clear();
            }
        }

        /// <summary>
        /// Compares each product's historical average volume with its current sales volume as pairs
        /// of bars. The average bar carries an N0 label and the current bar carries its share of
        /// the average as a percentage. The average table decides which rows appear, so a product
        /// found only in current sales is not charted, and the first current-sales row whose
        /// Producto text matches is used.
        /// </summary>
        private void BindChart_CumplimientoMetaVentaCombustible(DataTable dtPromedioHistoricoVentaCombustible, DataTable dtVentasCombustible)
        {
            StringBuilder stbFragmentoCodigo = new StringBuilder();

            try
            {
                stbFragmentoCodigo.Append(@"
		        <script type='text/javascript'>

                    google.charts.load('current', { 'packages': ['corechart']});
                    google.charts.setOnLoadCallback(drawChart_CumplimientoMetaVentaCombustible);

			        function drawChart_CumplimientoMetaVentaCombustible() {
				    var data = google.visualization.arrayToDataTable([
					    ['Producto', 'Venta Mes Anterior (G)', { role: 'annotation' }, 'Venta Mes Actual (G)', { role: 'annotation' }],");

                foreach (DataRow dr in dtPromedioHistoricoVentaCombustible.Rows)
                {
                    // The row is opened with the average here and completed below, with zero sales
                    // for the current month when no matching product is found.
                    stbFragmentoCodigo.Append("['" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["Producto"])) + "', " + Convert.ToString(dr["Volumen"], CultureInfo.InvariantCulture) + ", '" + Convert.ToDouble(dr["Volumen"]).ToString("N0") + "', ");

                    bool productoEncontrado = false;

                    foreach (DataRow dr2 in dtVentasCombustible.Rows)
                    {
                        if (dr["Producto"].ToString() == dr2["Producto"].ToString())
                        {
                            double ventaPromedioMesAnterior = Convert.ToDouble(dr["Volumen"]);
                            // The label is the ratio of current volume to the average: 1200
                            // against an average of 1500 gives 0.8, which P1 shows as 80.0 with
                            // the culture's percent sign.
                            double ventaMesActual = Convert.ToDouble(dr2["Volumen"]) / ventaPromedioMesAnterior;

                            stbFragmentoCodigo.Append(Convert.ToString(dr2["Volumen"], CultureInfo.InvariantCulture) + ", '" + ventaMesActual.ToString("P1") + "'], ");
                            productoEncontrado = true;
                            break;
                        }
                    }

                    if (!productoEncontrado)
                    {
                        // Completes the row with a zero bar and a formatted zero percent, so every
                        // row keeps five cells.
                        stbFragmentoCodigo.Append("0, '" + 0d.ToString("P1") + "'], ");
                    }
                }

                // Each row ends with "], ", so the character removed here is the trailing space,
                // and JavaScript accepts the comma left before "]);". With no average rows, the
                // call removes the comma after the header row instead.
                stbFragmentoCodigo.Remove(stbFragmentoCodigo.Length - 1, 1);

                stbFragmentoCodigo.Append("]);");

                stbFragmentoCodigo.Append(@"
    				    var options = {
					        colors: ['blue', 'green'],
                            legend: { position: 'top', alignment: 'center' },
					        hAxis: { title: 'Volumen (G)' },
					        vAxis: { title: 'Producto' }
                        };

                        var chart = new google.visualization.BarChart(document.getElementById('Chart_CumplimientoMetaVentaCombustible'));
                        chart.draw(data, options);
                    }
		        </script>");

                LiteralScripts_CumplimientoMetaVentaCombustible.Text = stbFragmentoCodigo.ToString();
            }
            catch (Exception)
            {
            }
            finally
            {
                // Both tables are disposed here, and this is the last bind in GenerarDashboard to
                // read them.
                dtPromedioHistoricoVentaCombustible.Dispose();
                dtVentasCombustible.Dispose();
                stbFragmentoCodigo.Clear();
            }
        }

        /// <summary>
        /// Gathers every report for the station, then binds each output in turn. It returns true
        /// when all steps finish and false at the first exception that escapes a step, and any
        /// output bound before that point stays on the page.
        /// </summary>
        private bool GenerarDashboard(int idEstacion)
        {
            try
            {
                DataSet dtsDatos = new DataSet();
                KPIsDashboard kpisDashboard = new KPIsDashboard();
                ReporteBL reporteBL = new ReporteBL();

                #region Inventario de Combustible

                // For each tank, it fetches the reconciliation report for the period held by
                // kpisDashboard and passes the first table, along with the tank's product family,
                // to the variation processing. Tanks whose report has no tables are skipped.
                TanqueBL tanqueBL = new TanqueBL();
                kpisDashboard.Tanques = tanqueBL.TraerTanques(idEstacion);
                foreach (Tanque tanque in kpisDashboard.Tanques)
                {
                    dtsDatos = reporteBL.TraerReporteConciliacionInventarioCombustible(tanque.idTanque, kpisDashboard.FechaInicial, kpisDashboard.FechaFinal);
                    if (dtsDatos.Tables.Count > 0)
                    {
                        kpisDashboard.ProcesarDatosPorcentajeVariacionInventarioCombustible(tanque.familiaProducto, dtsDatos.Tables[0]);
                    }
                }

                // Tables are read by position. Table 0 feeds the gauges and the estimation and
                // must have Producto, VolumenCombustible and VolumenTanque, and table 1 holds the
                // water heights.
                dtsDatos = reporteBL.TraerKPIsDashboardEDS(idEstacion, kpisDashboard.FechaInicial, kpisDashboard.FechaFinal, "Inventario Combustible");

                kpisDashboard.InventarioCombustible = dtsDatos.Tables[0];
                kpisDashboard.AlturaAguaTanques = dtsDatos.Tables[1];

                #endregion

                #region Ventas de Combustible

                // Tables 1 to 6 are assigned by position, so the order of the returned result sets
                // must match these assignments. Table 0 is not read here.
                dtsDatos = reporteBL.TraerKPIsDashboardEDS(idEstacion, kpisDashboard.FechaInicial, kpisDashboard.FechaFinal, "Ventas Combustible");

                kpisDashboard.VentasCombustible = dtsDatos.Tables[1];
                kpisDashboard.VentasCombustiblePorFormaPago = dtsDatos.Tables[2];
                kpisDashboard.VentasCombustiblePorIslero = dtsDatos.Tables[3];
                kpisDashboard.VentasCombustiblePorPosicion = dtsDatos.Tables[4];
                kpisDashboard.VentasCombustiblePorCliente = dtsDatos.Tables[5];
                kpisDashboard.PromedioMensualVentasCombustible = dtsDatos.Tables[6];

                #endregion

                #region Estimacion Días Inventario

                // Runs only after both of its inputs have been assigned above: the inventory table
                // and the monthly sales averages.
                kpisDashboard.EstimarDiasInventarioCombustible(kpisDashboard.InventarioCombustible, kpisDashboard.PromedioMensualVentasCombustible);

                #endregion

                // The month is not zero-padded, so month 3 shows as "3" after the year and dash.
                LabelFecha.Text = kpisDashboard.FechaInicial.Year.ToString() + " - " + kpisDashboard.FechaInicial.Month.ToString();
                BindChart_PorcentajeVariacionInventarioCombustible(kpisDashboard.PorcentajeVariacionInventarioCombustible);
                BindChart_PorcentajeVariacionAcumuladaInventarioCombustible(kpisDashboard.ComportamientoPorcentajeVariacionInventarioCombustible);

                BindChart_VolumenCombustible(kpisDashboard.InventarioCombustible);
                BindChart_AlturaAguaTanques(kpisDashboard.AlturaAguaTanques);

                BindChart_EstimacionDiasInventarioCombustible(kpisDashboard.EstimacionDiasInventarioCombustible);
                BindData_ResumenEstimacionDiasInventarioCombustible(kpisDashboard.ResumenEstimacionDiasInventarioCombustible);

                // The same VentasCombustible table feeds the totals, the transactions and volume
                // donuts and, last, the goal comparison.
                BindChart_VentasCombustibleEnTransaccionesDineroVolumen(kpisDashboard.VentasCombustible);
                BindChart_VentasCombustibleEnTransacciones(kpisDashboard.VentasCombustible);
                BindChart_VentasCombustiblePorFormaPago(kpisDashboard.VentasCombustiblePorFormaPago);
                BindChart_VentasCombustibleEnVolumen(kpisDashboard.VentasCombustible);
                BindChart_VentasCombustiblePorIslero(kpisDashboard.VentasCombustiblePorIslero);
                BindChart_VentasCombustiblePorPosicion(kpisDashboard.VentasCombustiblePorPosicion);
                BindChart_VentasCombustiblePorCliente(kpisDashboard.VentasCombustiblePorCliente);
                BindChart_CumplimientoMetaVentaCombustible(kpisDashboard.PromedioMensualVentasCombustible, kpisDashboard.VentasCombustible);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// On this postback Page_Load skipped the build, so this handler rebuilds the whole
        /// dashboard for the station held in session.
        /// </summary>
        protected void LinkButtonActualizar_Click(object sender, EventArgs e)
        {
            GenerarDashboard(sessionSky.IdEstacion);
        }
    }
}
