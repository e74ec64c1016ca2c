/*
 * Lists a station's basket sales in a grid and filters them by receipt, by a single date, or by
 * islands together with a date range. The grid can be sorted and exported. The island/range query
 * is the default view, and paging, sorting, refreshing and clearing all go through it. Selecting a
 * row stores that sale's id in the session and opens the detail page. Every query flattens its
 * results into two serializable lists kept in ViewState. The Excel export reads those lists in a
 * later request, so it writes whatever was bound last.
 */
using ClosedXML.Excel;
using Entidades;
using IOTControl;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    /// <summary>
    /// One export row per sale. It is serializable so that a list of these can be kept in ViewState
    /// between requests. With headers enabled, the property names become the first row of the
    /// sheet.
    /// </summary>
    [Serializable]
    public class VentaCanastillaExcel
    {
        public int Recibo { get; set; }
        public string Fecha { get; set; }
        public Decimal Valor { get; set; }
        public Decimal Impuesto { get; set; }
        public Decimal Descuento { get; set; }
        public Decimal Total { get; set; }
        public int Isla { get; set; }
    }

    /// <summary>
    /// One export row per line item. The sale's receipt, date and island are repeated on each row
    /// so the sheet can be read without the totals sheet.
    /// </summary>
    [Serializable]
    public class DetalleVentaCanastillaExcel
    {
        public int Recibo { get; set; }
        public string Fecha { get; set; }
        public int Isla { get; set; }
        public string Producto { get; set; }
        public Decimal PrecioUnitario { get; set; }
        public int Cantidad { get; set; }
        public Decimal Valor { get; set; }
        public Decimal Impuesto { get; set; }
    }

    public partial class VentasCanastilla : System.Web.UI.Page
    {
        private SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // The same module check as the detail page. The redirect ends the response, so the
            // code below runs only with a valid session.
            if (sessionSky == null || !sessionSky.ModulosEstacion.Contains("CANAS")) {
                Response.Redirect("LogOut.aspx");
            }
            // The message is reset on every request because the validation below appends to it
            // with +=. Without the reset, errors from earlier postbacks would pile up.
            ErrorMsg.Visible = false;
            ErrorMsg.InnerText = "Error al efectuar su consulta: ";
            if (!Page.IsPostBack)
            {
                // -1 tells the detail page that no sale is selected until a row is picked.
                sessionSky.IdVentaCanastilla = -1;
                Session["SessionSky"] = sessionSky;
                // Passing an expression toggles the stored direction. With nothing in ViewState,
                // "Ascending" flips to "Descending", so the first view is sorted by receipt in
                // descending order. Islands are bound on the next line, so the list is still empty
                // here and no island filter is applied.
                TraerUltimasVentasCanastilla("recibo");
                TextBoxRecibo.Focus();
                TraerIslasEstacion(sessionSky.IdEstacion);
            }
        }

        /// <summary>
        /// The island list uses the island id as its value and the local number as its text.
        /// Sorting is by text, so "10" comes before "2". Every island starts selected, which the
        /// query treats the same as no island filter.
        /// </summary>
        private void TraerIslasEstacion(int idEstacion)
        {
            CanastillaBL canastillaBL = new CanastillaBL();
            List<Entidades.Isla> listaIslas = canastillaBL.TraerIslasEstacion(idEstacion);
            List<KeyValuePair<int, String>> lista = new List<KeyValuePair<int, String>>();
            foreach (Entidades.Isla isla in listaIslas)
            {
                int key = isla.idIsla;
                String value = isla.numeroLocal.ToString();
                lista.Add(new KeyValuePair<int, String>(key, value));
            }
            IslasList.Items.Clear();
            IslasList.DataSource = lista.OrderBy(item => item.Value);
            IslasList.DataValueField = "Key";
            IslasList.DataTextField = "Value";
            IslasList.DataBind();
            foreach (ListItem li in IslasList.Items)
                li.Selected = true;
        }

        /// <summary>
        /// Paging reloads through the island/range query using the stored sort, without toggling. A
        /// receipt or date search is not kept when the page changes.
        /// </summary>
        protected void GridViewVentasCanastilla_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            GridViewVentasCanastilla.PageIndex = e.NewPageIndex;
            TraerUltimasVentasCanastilla(null);
        }

        protected void GridViewVentasCanastilla_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                // CommandArgument is the row index within the current page, which matches the
                // index into DataKeys for the bound page.
                int index = Convert.ToInt32(e.CommandArgument);
                sessionSky.IdVentaCanastilla = Convert.ToInt32(GridViewVentasCanastilla.DataKeys[index].Values[0]);
                Session["SessionSky"] = sessionSky;
                Response.Redirect("VentaCanastilla.aspx");
            }
        }

        /// <summary>
        /// Each header click flips the direction, even when a different column is clicked. For
        /// example, sorting by A ascending and then clicking B sorts B descending.
        /// </summary>
        protected void GridViewVentasCanastilla_Sorting(object sender, GridViewSortEventArgs e)
        {
            TraerUltimasVentasCanastilla(e.SortExpression);
        }

        protected void LinkButtonActualizar_Click(object sender, EventArgs e)
        {
            TraerUltimasVentasCanastilla(null);
        }

        /// <summary>
        /// This query uses only the single date. The island and range filters are not applied, and
        /// an empty date gives an empty result and the warning.
        /// </summary>
        protected void LinkButtonConsultarPorFecha_Click(object sender, EventArgs e)
        {
            LinkButtonConsultarPorFecha.Enabled = false;
            LinkButtonExportarExcel.Visible = false;
            LabelMensaje.Text = "";
            LabelMensaje.Visible = false;
            CanastillaBL ventaCanastillaBL = new CanastillaBL();
            List<Entidades.VentaCanastilla> listaVentasCanastilla = new List<Entidades.VentaCanastilla>();
            if (!TextBoxFecha.Text.Equals(""))
            {
                listaVentasCanastilla = ventaCanastillaBL.TraerVentasCanastillaPorFecha(sessionSky.IdEstacion, TextBoxFecha.Text);
            }
            GridViewVentasCanastilla.DataSource = listaVentasCanastilla;
            GridViewVentasCanastilla.DataBind();
            if (listaVentasCanastilla.Count.Equals(0))
            {
                LabelMensaje.CssClass = "alert alert-warning";
                LabelMensaje.Text = "La consulta no produjo resultados.";
                LabelMensaje.Visible = true;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }
            // The export lists are rebuilt from this result, so an export after this search writes
            // exactly these sales.
            CrearListaParaExportar(listaVentasCanastilla);
            LinkButtonConsultarPorFecha.Enabled = true;
            LinkButtonConsultarPorFecha.Focus();
        }

        protected void LinkButtonConsultarPorRecibo_Click(object sender, EventArgs e)
        {
            LinkButtonConsultarPorRecibo.Enabled = false;
            LinkButtonExportarExcel.Visible = false;
            LabelMensaje.Text = "";
            LabelMensaje.Visible = false;
            CanastillaBL ventaCanastillaBL = new CanastillaBL();
            List<Entidades.VentaCanastilla> listaVentasCanastilla = new List<Entidades.VentaCanastilla>();
            int recibo;
            if (!TextBoxRecibo.Text.Equals("") && int.TryParse(TextBoxRecibo.Text, out recibo))
            {
                // Receipt text that is not a whole number leaves the result empty.
                listaVentasCanastilla = ventaCanastillaBL.TraerVentasCanastillaPorRecibo(sessionSky.IdEstacion, recibo);
            }
            GridViewVentasCanastilla.DataSource = listaVentasCanastilla;
            GridViewVentasCanastilla.DataBind();
            if (listaVentasCanastilla.Count.Equals(0))
            {
                LabelMensaje.CssClass = "alert alert-warning";
                LabelMensaje.Text = "La consulta no produjo resultados.";
                LabelMensaje.Visible = true;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }
            CrearListaParaExportar(listaVentasCanastilla);
            LinkButtonConsultarPorRecibo.Enabled = true;
            LinkButtonConsultarPorRecibo.Focus();
        }

        /// <summary>
        /// Builds the workbook from the lists a previous query left in ViewState. The detail sheet
        /// is added only when at least one line item exists.
        /// </summary>
        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            var excelWorkbook = new ExcelPackage();
            var nombreWorksheetTotales = "TotalesVentaCanastilla";
            var totalesWorksheet = excelWorkbook.Workbook.Worksheets.Add(nombreWorksheetTotales);
            totalesWorksheet.Cells["A1"].LoadFromCollection((List<VentaCanastillaExcel>)ViewState["listVentaCanastilla"], true);

            var nombreWorksheetDetalles = "DetalleVentasCanastilla";
            if (ViewState["listDetalleVentaCanastilla"] != null && ((List<DetalleVentaCanastillaExcel>)ViewState["listDetalleVentaCanastilla"]).Count > 0)
            {
                var detallesWorksheet = excelWorkbook.Workbook.Worksheets.Add(nombreWorksheetDetalles);
                detallesWorksheet.Cells["A1"].LoadFromCollection((List<DetalleVentaCanastillaExcel>)ViewState["listDetalleVentaCanastilla"], true);
            }
            // The file is written straight to the response, and Response.End stops the normal page
            // rendering. The using block still disposes the stream while End unwinds.
            using (var memoryStream = new MemoryStream())
            {
                Response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                Response.AddHeader("content-disposition", "attachment;  filename=VentasCanastilla.xlsx");
                excelWorkbook.SaveAs(memoryStream);
                memoryStream.WriteTo(Response.OutputStream);
                Response.Flush();
                Response.End();
            }
        }

        /// <summary>
        /// Flattens each sale into one totals row and one row per line item. For example, a sale
        /// with three items gives one totals row and three detail rows. A sale with no detail list
        /// adds only its totals row. Dates are formatted with the es-ES "G" pattern, short date
        /// plus long time, whatever culture the server uses.
        /// </summary>
        private void CrearListaParaExportar(List<Entidades.VentaCanastilla> listaOriginal)
        {
            var listaVentaCanastillaExcel = new List<VentaCanastillaExcel>();
            var listaDetalleVentaCanastillaExcel = new List<DetalleVentaCanastillaExcel>();
            foreach (Entidades.VentaCanastilla item in listaOriginal)
            {
                var itemVentaCanastillaExcel = new VentaCanastillaExcel()
                {
                    Recibo = item.recibo,
                    Fecha = item.fechaVenta.ToString("G", System.Globalization.CultureInfo.CreateSpecificCulture("es-ES")),
                    Valor = item.valorBruto,
                    Impuesto = item.impuesto,
                    Descuento = item.descuento,
                    Total = item.valorNeto,
                    Isla = item.numeroIslaLocal,
                };
                if (item.detalleVentaCanastilla != null)
                {
                    foreach (DetalleVentaCanastilla itemDetalle in item.detalleVentaCanastilla)
                    {
                        var itemDetalleVentaCanastillaExcel = new DetalleVentaCanastillaExcel()
                        {
                            Recibo = item.recibo,
                            Fecha = item.fechaVenta.ToString("G", System.Globalization.CultureInfo.CreateSpecificCulture("es-ES")),
                            Producto = itemDetalle.nombreProducto,
                            PrecioUnitario = itemDetalle.precioUnitario,
                            Cantidad = itemDetalle.cantidad,
                            Impuesto = itemDetalle.impuesto,
                            Valor = itemDetalle.total,
                            Isla = item.numeroIslaLocal
                        };
                        listaDetalleVentaCanastillaExcel.Add(itemDetalleVentaCanastillaExcel);
                    }
                }
                listaVentaCanastillaExcel.Add(itemVentaCanastillaExcel);
            }
            ViewState["listVentaCanastilla"] = listaVentaCanastillaExcel;
            ViewState["listDetalleVentaCanastilla"] = listaDetalleVentaCanastillaExcel;
        }

        /// <summary>
        /// Clears both search boxes and reloads through the island/range query, keeping the current
        /// islands, range and sort.
        /// </summary>
        protected void LinkButtonLimpiar_Click(object sender, EventArgs e)
        {
            TextBoxRecibo.Text = "";
            TextBoxFecha.Text = "";
            TraerUltimasVentasCanastilla(null);
        }

        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {
            TextBoxRecibo.Text = "";
            TextBoxFecha.Text = "";
            TraerUltimasVentasCanastilla(null);
        }

        #region metodos posteriores
        /// <summary>
        /// Kept in ViewState so the direction survives postbacks. It reads as "Ascending" until a
        /// value is stored.
        /// </summary>
        private string DireccionOrdenar
        {
            get
            {
                if (ViewState["DireccionOrdenar"] == null)
                    return "Ascending";
                else
                    return ViewState["DireccionOrdenar"].ToString();
            }
            set { ViewState["DireccionOrdenar"] = value; }
        }

        private void TraerUltimasVentasCanastilla(String expresionOrdenar = null)
        {
            // Exactly one filled date is rejected. The method returns without rebinding, so the
            // grid keeps what it showed before.
            if ((TextBoxFechaInicial.Text.Length > 0 && TextBoxFechaFinal.Text.Length == 0) ||
                (TextBoxFechaFinal.Text.Length > 0 && TextBoxFechaInicial.Text.Length == 0))
            {
                ErrorMsg.Visible = true;
                ErrorMsg.InnerText += "debe ingresar tanto la fecha inicial como la final";
                return;
            }
            int idEstacion = sessionSky.IdEstacion;
            String isla = "";
            int numeroIslasSeleccionadas = 0;
            // Joins the selected islands' local numbers, not their ids. For example, selecting
            // islands 1 and 3 out of 4 gives "1,3". Selecting all or none gives null.
            foreach (ListItem li in IslasList.Items)
                if (li.Selected)
                {
                    numeroIslasSeleccionadas++;
                    isla += li.Text + ",";
                }
            if(numeroIslasSeleccionadas == IslasList.Items.Count || isla.Length == 0)
            {
                isla = null;
            }
            else
            {
                isla = isla.Remove(isla.Length - 1);
            }
            // Text that is empty or does not parse as a date becomes an open bound, MinValue or
            // MaxValue, and no error is shown.
            DateTime fechaInicial = DateTime.MinValue;
            if (TextBoxFechaInicial.Text.Length > 0)
                if (!DateTime.TryParse(TextBoxFechaInicial.Text, out fechaInicial))
                    fechaInicial = DateTime.MinValue;
            DateTime fechaFinal = DateTime.MaxValue;
            if (TextBoxFechaFinal.Text.Length > 0)
                if (!DateTime.TryParse(TextBoxFechaFinal.Text, out fechaFinal))
                    fechaFinal = DateTime.MaxValue;
            if (fechaInicial > fechaFinal)
            {
                ErrorMsg.Visible = true;
                ErrorMsg.InnerText += "la fecha inicial debe ser inferior a la final";
                return;
            }
            CanastillaBL ventaCanastillaBL = new CanastillaBL();
            List<Entidades.VentaCanastilla> listaVentasCanastilla = 
                ventaCanastillaBL.TraerUltimasVentasCanastillaPorEstacion(idEstacion, isla, null, fechaInicial, fechaFinal);
            // The direction flips only when a new expression is passed. Calls with null reuse the
            // stored expression and direction unchanged.
            if (expresionOrdenar != null)
            {
                DireccionOrdenar = DireccionOrdenar == "Ascending" ? "Descending" : "Ascending";
                ViewState["ExpresionOrdenar"] = expresionOrdenar;
            }
            expresionOrdenar = expresionOrdenar ?? (string)ViewState["ExpresionOrdenar"];
            if (expresionOrdenar != null)
            {
                // The grid's SortExpression must match a property name on the entity. Values are
                // read by reflection and compared with the default comparer for their boxed type.
                PropertyInfo propertyInfo = typeof(Entidades.VentaCanastilla).GetProperty(expresionOrdenar);
                if (DireccionOrdenar == "Ascending")
                {
                    listaVentasCanastilla = listaVentasCanastilla.OrderBy(x => propertyInfo.GetValue(x, null)).ToList();
                }
                else
                {
                    listaVentasCanastilla = listaVentasCanastilla.OrderByDescending(x => propertyInfo.GetValue(x, null)).ToList();
                }
            }

            GridViewVentasCanastilla.DataSource = listaVentasCanastilla;
            GridViewVentasCanastilla.DataBind();
            if (listaVentasCanastilla.Count.Equals(0))
            {
                LinkButtonExportarExcel.Visible = false;
            }
            else
            {
                LinkButtonExportarExcel.Visible = true;
            }
            // Keeps the export lists in step with what the grid now shows.
            CrearListaParaExportar(listaVentasCanastilla);
        }

        #endregion

        /// <summary>
        /// The empty override turns off the base check that throws when a server control is
        /// rendered outside a server form.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
