/*
 * Renders a copy of one fuel sale receipt as soon as the page first loads, using the station and
 * sale ids held in the session. ReporteBL returns a DataSet whose first table holds the station
 * header, the second the sale and the third its payment forms. The first table's shape picks the
 * layout: ReporteCopiaRecibo2.rdlc when it has an Encabezado column, otherwise
 * ReporteCopiaRecibo.rdlc with NombreEstacion, Nit, Direccion and Telefono columns. After the
 * viewer is bound, the matching BindData method reads the same tables into a
 * CopiaReciboCombustible object.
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
    public partial class ReporteCopiaReciboVentaCombustible : System.Web.UI.Page
    {
        #region Atributos
        /// <summary>
        /// Assigned in TraerReporte on each call.
        /// </summary>
        private ReporteBL reporteBL;

        private SessionSky sessionSky;
        #endregion
        #region Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {
            // The receipt is chosen by IdEstacion and IdVenta in this session object, not by
            // anything in the request.
            sessionSky = (SessionSky)Session["SessionSky"];          
            // The report is built only on the first load; postbacks do not query it again.
            if (!IsPostBack)
            {
                LabelMensaje.Text = "";
                // A failure in the business layer comes back as an empty DataSet, which falls
                // through to the no-results message.
                DataSet dsReporte = TraerReporte(sessionSky.IdEstacion,sessionSky.IdVenta);
                // Both branches index Tables[0] to Tables[2], so a non-empty result needs at least
                // three tables.
                if (dsReporte.Tables.Count > 0)
                {
                    // The presence of an Encabezado column in the station table marks the newer
                    // layout with free header and footer text.
                    if (dsReporte.Tables[0].Columns.Contains("Encabezado"))
                    {
                        ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                        ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteCopiaRecibo2.rdlc");
                        // Both layouts use the same three dataset names, so only the RDLC path
                        // differs between branches.
                        ReportDataSource ds1 = new ReportDataSource("DataSetEstacion", dsReporte.Tables[0]);
                        ReportDataSource ds2 = new ReportDataSource("DataSetVenta", dsReporte.Tables[1]);
                        ReportDataSource ds3 = new ReportDataSource("DataSetFormaPago", dsReporte.Tables[2]);
                        // Clearing first keeps data sources from any earlier binding on this
                        // viewer out of the report.
                        ReportViewerPrincipal.LocalReport.DataSources.Clear();
                        ReportViewerPrincipal.LocalReport.DataSources.Add(ds1);
                        ReportViewerPrincipal.LocalReport.DataSources.Add(ds2);
                        ReportViewerPrincipal.LocalReport.DataSources.Add(ds3);
                        ReportViewerPrincipal.LocalReport.Refresh();
                        // Reads the first row of tables 0 and 1; if either table has no rows,
                        // Rows[0] throws IndexOutOfRangeException after the viewer has already
                        // been bound.
                        BindDataCopiaRecibo2(dsReporte);
                    }
                    else
                    {
                        // Falls back to the layout that expects separate station name, Nit,
                        // address and phone columns.
                        ReportViewerPrincipal.ProcessingMode = ProcessingMode.Local;
                        ReportViewerPrincipal.LocalReport.ReportPath = Server.MapPath("~/Reportes/ReporteCopiaRecibo.rdlc");
                        ReportDataSource ds1 = new ReportDataSource("DataSetEstacion", dsReporte.Tables[0]);
                        ReportDataSource ds2 = new ReportDataSource("DataSetVenta", dsReporte.Tables[1]);
                        ReportDataSource ds3 = new ReportDataSource("DataSetFormaPago", dsReporte.Tables[2]);
                        ReportViewerPrincipal.LocalReport.DataSources.Clear();
                        ReportViewerPrincipal.LocalReport.DataSources.Add(ds1);
                        ReportViewerPrincipal.LocalReport.DataSources.Add(ds2);
                        ReportViewerPrincipal.LocalReport.DataSources.Add(ds3);

                        ReportViewerPrincipal.LocalReport.Refresh();
                        BindDataCopiaRecibo(dsReporte);
                    }

                   
                }
                else
                {
                    // Shown only when the DataSet has no tables at all, which includes any failed
                    // fetch.
                    LabelMensaje.Text = "No se han encontrado resultados para su consulta";
                }
            }
        }
        #endregion
        #region Metodos
        /// <summary>
        /// Fills the receipt from the first row of the station table and of the sale table, and
        /// from every row of the payment table. Convert.ToString turns a DBNull into an empty
        /// string, while Convert.ToInt32, ToDecimal and ToDateTime throw InvalidCastException on
        /// DBNull.
        /// </summary>
        private CopiaReciboCombustible BindDataCopiaRecibo(DataSet dataSetReporte)
        {
            CopiaReciboCombustible copiaReciboCombustible = new CopiaReciboCombustible();
            copiaReciboCombustible.NombreEstacion = Convert.ToString(dataSetReporte.Tables[0].Rows[0]["NombreEstacion"]);
            copiaReciboCombustible.Nit = Convert.ToString(dataSetReporte.Tables[0].Rows[0]["Nit"]);
            copiaReciboCombustible.Direccion = Convert.ToString(dataSetReporte.Tables[0].Rows[0]["Direccion"]);
            copiaReciboCombustible.Telefono = Convert.ToString(dataSetReporte.Tables[0].Rows[0]["Telefono"]);

            // Only the first sale row is read; any further rows are ignored.
            copiaReciboCombustible.IdVentaLocal = Convert.ToInt32(dataSetReporte.Tables[1].Rows[0]["IdVentaLocal"]);
            copiaReciboCombustible.FechaFinal = Convert.ToDateTime(dataSetReporte.Tables[1].Rows[0]["FechaFinal"]);
            copiaReciboCombustible.NumeroPosicionLocal = Convert.ToInt32(dataSetReporte.Tables[1].Rows[0]["NumeroPosicionLocal"]);
            copiaReciboCombustible.NombreProducto = Convert.ToString(dataSetReporte.Tables[1].Rows[0]["NombreProducto"]);
            copiaReciboCombustible.Precio = Convert.ToDecimal(dataSetReporte.Tables[1].Rows[0]["Precio"]);
            copiaReciboCombustible.Volumen = Convert.ToDecimal(dataSetReporte.Tables[1].Rows[0]["Volumen"]);
            copiaReciboCombustible.Dinero = Convert.ToDecimal(dataSetReporte.Tables[1].Rows[0]["Dinero"]);
            copiaReciboCombustible.Descuento = Convert.ToDecimal(dataSetReporte.Tables[1].Rows[0]["Descuento"]);
            copiaReciboCombustible.DineroNeto = Convert.ToDecimal(dataSetReporte.Tables[1].Rows[0]["DineroNeto"]);
            copiaReciboCombustible.NombreCliente = Convert.ToString(dataSetReporte.Tables[1].Rows[0]["NombreCliente"]);
            copiaReciboCombustible.Placa = Convert.ToString(dataSetReporte.Tables[1].Rows[0]["Placa"]);
            copiaReciboCombustible.Kilometraje = Convert.ToInt32(dataSetReporte.Tables[1].Rows[0]["Kilometraje"]);
            // A list of pairs rather than a dictionary keeps the row order and allows the same
            // payment form to appear more than once.
            List<KeyValuePair<String, decimal>> lstFormaPago = new List<KeyValuePair<String, decimal>>();
            foreach (DataRow dr in dataSetReporte.Tables[2].Rows)
            {
                lstFormaPago.Add(new KeyValuePair<String, decimal>(Convert.ToString(dr["FormaPago"]), Convert.ToDecimal(dr["Valor"])));
            }
            copiaReciboCombustible.FormaPago = lstFormaPago;



            return copiaReciboCombustible;
        }

        /// <summary>
        /// Any exception becomes an empty DataSet, so callers only have to test Tables.Count.
        /// </summary>
        private DataSet TraerReporte(int idEstacion, int idVenta)
        {
            try
            {
                reporteBL = new ReporteBL();
                return reporteBL.TraerReporteCopiaRecibo(idEstacion,idVenta);
            }
            catch (Exception)
            {
                return new DataSet();
            }

        }

        /// <summary>
        /// Same as BindDataCopiaRecibo, except that the station part comes from Encabezado, stored
        /// in NombreEstacion, and PieDePagina; Nit, Direccion and Telefono are not read.
        /// </summary>
        private CopiaReciboCombustible BindDataCopiaRecibo2(DataSet dataSetReporte)
        {
            CopiaReciboCombustible copiaReciboCombustible = new CopiaReciboCombustible();
            copiaReciboCombustible.NombreEstacion = Convert.ToString(dataSetReporte.Tables[0].Rows[0]["Encabezado"]);
            copiaReciboCombustible.PieDePagina = Convert.ToString(dataSetReporte.Tables[0].Rows[0]["PieDePagina"]);

            // The sale fields and the payment loop below read the same columns as the older
            // layout.
            copiaReciboCombustible.IdVentaLocal = Convert.ToInt32(dataSetReporte.Tables[1].Rows[0]["IdVentaLocal"]);
            copiaReciboCombustible.FechaFinal = Convert.ToDateTime(dataSetReporte.Tables[1].Rows[0]["FechaFinal"]);
            copiaReciboCombustible.NumeroPosicionLocal = Convert.ToInt32(dataSetReporte.Tables[1].Rows[0]["NumeroPosicionLocal"]);
            copiaReciboCombustible.NombreProducto = Convert.ToString(dataSetReporte.Tables[1].Rows[0]["NombreProducto"]);
            copiaReciboCombustible.Precio = Convert.ToDecimal(dataSetReporte.Tables[1].Rows[0]["Precio"]);
            copiaReciboCombustible.Volumen = Convert.ToDecimal(dataSetReporte.Tables[1].Rows[0]["Volumen"]);
            copiaReciboCombustible.Dinero = Convert.ToDecimal(dataSetReporte.Tables[1].Rows[0]["Dinero"]);
            copiaReciboCombustible.Descuento = Convert.ToDecimal(dataSetReporte.Tables[1].Rows[0]["Descuento"]);
            copiaReciboCombustible.DineroNeto = Convert.ToDecimal(dataSetReporte.Tables[1].Rows[0]["DineroNeto"]);
            copiaReciboCombustible.NombreCliente = Convert.ToString(dataSetReporte.Tables[1].Rows[0]["NombreCliente"]);
            copiaReciboCombustible.Placa = Convert.ToString(dataSetReporte.Tables[1].Rows[0]["Placa"]);
            copiaReciboCombustible.Kilometraje = Convert.ToInt32(dataSetReporte.Tables[1].Rows[0]["Kilometraje"]);
            List<KeyValuePair<String, decimal>> lstFormaPago = new List<KeyValuePair<String, decimal>>();
            foreach (DataRow dr in dataSetReporte.Tables[2].Rows)
            {
                lstFormaPago.Add(new KeyValuePair<String, decimal>(Convert.ToString(dr["FormaPago"]), Convert.ToDecimal(dr["Valor"])));
            }
            copiaReciboCombustible.FormaPago = lstFormaPago;



            return copiaReciboCombustible;
        }
        #endregion
    }
}
