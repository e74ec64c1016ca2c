/*
 * Shows fuel-flow efficiency per dispenser position and product for the session's station, both as
 * a Google Charts bar chart and as a grid. On first load GenerarReporte gets the data through
 * TraerReporte. When a table comes back, it passes the table first to the chart builder and then
 * to the GridView. The chart builder turns each row into a JavaScript array entry, splices the
 * entries into a script template and writes the script into a Literal, so the browser draws the
 * chart once the page loads.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web.UI;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public class ReporteEficienciaPorFlujoCombustible : System.Web.UI.Page
    {
        private SessionSky sessionSky;

        protected System.Web.UI.WebControls.Label LabelMensaje;
        protected System.Web.UI.WebControls.Literal LiteralScripts_Reporte;
        protected System.Web.UI.WebControls.GridView GridViewReporte;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            if (!this.IsPostBack)
            {
                // The page has no inputs, so the report is built once, on first load.
                GenerarReporte(this.sessionSky.IdEstacion);
            }
        }

        private void BindChart_EficienciaPorFlujoCombustible(DataTable dtDatos)
        {
            StringBuilder builder = new StringBuilder();
            StringBuilder tablaDatos = new StringBuilder();

            try
            {
                // The template draws into the element with id Chart_Reporte, so the markup must
                // contain it. #TablaDatos# is the placeholder that is replaced below with the data
                // rows.
                builder.Append(@"
		        <script type='text/javascript'>

                    google.charts.load('current', { 'packages': ['corechart']});
                    google.charts.setOnLoadCallback(drawChart_CumplimientoMetaVentaCombustible);

			        function drawChart_CumplimientoMetaVentaCombustible() {
				    var data = google.visualization.arrayToDataTable([
					    ['PosicionProducto', 'Maximo', 'Promedio'],
                        #TablaDatos#
                        ]);
                
    				    var options = {					       
                            legend: { position: 'top', alignment: 'center' },
					        hAxis: { title: 'Flujo Combustible' },
					        vAxis: { title: 'Posición y Producto' }
                        };

                        var chart = new google.visualization.BarChart(document.getElementById('Chart_Reporte'));
                        chart.draw(data, options);
                    }
		        </script>");

                foreach (DataRow dataRow in dtDatos.Rows)
                {
                    // Position and product are placed inside a single-quoted JavaScript string, so
                    // they are escaped to keep quotes or backslashes from breaking the script.
                    string posicion = System.Web.HttpUtility.JavaScriptStringEncode(Convert.ToString(dataRow["Posicion"]));
                    string producto = System.Web.HttpUtility.JavaScriptStringEncode(Convert.ToString(dataRow["Producto"]));
                    // The F2 format uses the invariant culture. The values are written straight into
                    // JavaScript, so a decimal comma would split one number into two array items.
                    string maximo = (Convert.ToDecimal(dataRow["Maximo"]).ToString("F2", CultureInfo.InvariantCulture));
                    string promedio = (Convert.ToDecimal(dataRow["Promedio"]).ToString("F2", CultureInfo.InvariantCulture));

                    // Example: position 3, product Diesel, 12.5 and 8.25 give ['3 Diesel', 12.50,
                    // 8.25], followed by a trailing comma that is trimmed below.
                    tablaDatos.Append("['" + posicion + " " + producto + "', " + maximo + ", " + promedio + "],");
                }

                // With no rows the builder is empty, so Remove gets index -1 and throws; the empty
                // catch then leaves the literal unset and no chart is drawn.
                tablaDatos = tablaDatos.Remove(tablaDatos.Length - 1, 1);

                builder = builder.Replace("#TablaDatos#", tablaDatos.ToString());

                this.LiteralScripts_Reporte.Text = builder.ToString();
            }
            catch (Exception)
            {

            }
            finally
            {
                dtDatos.Dispose();
                builder.Clear();
                tablaDatos.Clear();
            }
        }

        protected void GenerarReporte(int idEstacion)
        {
            this.LabelMensaje.Text = "";

            DataSet dataSetReporte = TraerReporte(idEstacion);

            if (dataSetReporte.Tables.Count > 0)
            {
                this.BindChart_EficienciaPorFlujoCombustible(dataSetReporte.Tables[0]);

                this.GridViewReporte.DataSource = dataSetReporte.Tables[0];
                this.GridViewReporte.DataBind();
            }
            else
            {
                this.LabelMensaje.Text = "No se han encontrado resultados para su consulta";
            }
        }

        private DataSet TraerReporte(int idEstacion)
        {
            try
            {
                ReporteBL reporteBL = new ReporteBL();

                return reporteBL.TraerReporteEficienciaPorFlujoCombustible(idEstacion);
            }
            catch (Exception)
            {
                return new DataSet();
            }
        }

    }
}
