using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace IOTWebApp
{

    /// <summary>
    /// Serializable because instances are stored in ViewState between postbacks. The defaults in
    /// the FiltroUltimasVentas property use -1, DateTime.MinValue and null for the scalar fields,
    /// and each filtrar flag is false when every item of its list was checked.
    /// </summary>
    [Serializable]
    public class FiltroUltimasVentas
    {
        public int IdEstacion { get; set; }
        public int numeroRecibo { get; set; }
        public DateTime fechaInicial { get; set; }
        public DateTime fechaFinal { get; set; }
        public int dinero { get; set; }
        public decimal volumen { get; set; }
        public string placa { get; set; }
        public List<int> posicionesSeleccionadas { get; set; }
        public bool filtrarPosiciones { get; set; }
        public List<int> productosSeleccionados { get; set; }
        public bool filtrarProductos { get; set; }
        public List<string> tiposTransaccionSeleccionados { get; set; }
        public bool filtrarTipoTransaccion { get; set; }
        public int idIslero { get; set; }
    }

    public class Ventas : System.Web.UI.Page
    {

        /// <summary>
        /// Re-read from the session on every request in Page_Load; the handlers use its IdEstacion
        /// and write IdVenta back into it.
        /// </summary>
        private SessionSky sessionSky;

        protected LinkButton LinkButtonActualizar;

        protected TextBox TextBoxRecibo;
        protected CompareValidator CompareValidatorRecibo;

        protected TextBox TextBoxDinero;

        protected TextBox TextBoxGalones;

        protected TextBox TextBoxPlaca;

        protected TextBox TextBoxFechaInicial;

        protected AjaxControlToolkit.CalendarExtender CalendarExtenderFechaInicial;
        protected Image ImageCalendarioFechaInicial;

        protected TextBox TextBoxFechaFinal;

        protected AjaxControlToolkit.CalendarExtender CalendarExtenderFechaFinal;
        protected Image ImageCalendarioFechaFinal;

        protected DropDownList DropDownListIslero;

        protected Button ButtonPosiciones;
        protected CheckBoxList PosicionesList;

        protected Button ButtonProductos;
        protected CheckBoxList ProductosList;

        protected Button ButtonTipoTransaccion;
        protected CheckBoxList TipoTransaccionList;

        protected LinkButton LinkButtonConsultar;
        protected LinkButton LinkButtonLimpiar;

        protected System.Web.UI.HtmlControls.HtmlGenericControl LabelMensaje;
        protected GridView GridViewVentas;

        protected LinkButton LinkButtonExportarExcel;

        protected LinkButton LinkButtonVentasMes;

        /// <summary>
        /// Returns the stored filter or, when ViewState holds none, a fresh default that is not
        /// saved; setting null therefore makes the next read return the defaults again. The default
        /// leaves the three selection lists null with their filtrar flags false.
        /// </summary>
        private FiltroUltimasVentas FiltroUltimasVentas
        {
            get => (FiltroUltimasVentas)
                (ViewState["FiltroUltimasVentas"] ?? new FiltroUltimasVentas()
                {
                    // Valores por defecto
                    IdEstacion = sessionSky.IdEstacion,
                    numeroRecibo = -1,
                    fechaInicial = DateTime.MinValue,
                    fechaFinal = DateTime.MinValue,
                    dinero = -1,
                    volumen = -1,
                    placa = null,
                    filtrarPosiciones = false,
                    filtrarProductos = false,
                    filtrarTipoTransaccion = false,
                    idIslero = -1
                });
            set => ViewState["FiltroUltimasVentas"] = value;
        }

        /// <summary>
        /// The session object is read on every request. When it is missing, the user is logged out.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            if (sessionSky == null)
            {
                Response.Redirect("LogOut.aspx");
            }

            // Runs on every request before the first-load binding, so on the initial GET the lists
            // are still empty and the buttons keep their markup text.
            verificarEstadoChecks();

            if (!Page.IsPostBack)
            {
                // -1 marks that no sale is selected; the object is stored back under the same
                // session key.
                sessionSky.IdVenta = -1;
                Session["SessionSky"] = sessionSky;

                //Cargar Consulta al inicio desde la BD
                TraerUltimasVentasFiltro(FiltroUltimasVentas);

                //Traer Productos asignados a la Estación (para agregar en colum aPagar)
                TraerProductosEstacion(sessionSky.IdEstacion);
                  
                //Traer Posiciones de la Estación
                TraerPosicionesEstacion(sessionSky.IdEstacion);

                //Traer Tipos de Transaccion
                TraerTiposTransaccion();

                //Traer Isleros
                TraerIsleros(sessionSky.IdEstacion);
                  
            }
        }

        private void verificarEstadoChecks()
        {
            // posiciones (posiciones grupo)
            if (PosicionesList.Items != null && PosicionesList.Items.Count > 0)
            {
                string textoBoton = "Seleccionar todos";  // Asume que no hay ninguno

                foreach (ListItem item in PosicionesList.Items)
                {
                    if (item.Selected)
                    {
                        textoBoton = "Deseleccionar todos";  // Si encuentra alguno seleccionado, cambia
                        break;
                    }
                }

                ButtonPosiciones.Text = textoBoton;
            }

            // productos 
            if (ProductosList.Items != null && ProductosList.Items.Count > 0)
            {
                string textoBoton = "Seleccionar todos";

                foreach (ListItem item in ProductosList.Items)
                {
                    if (item.Selected)
                    {
                        textoBoton = "Deseleccionar todos";
                        break;
                    }
                }

                ButtonProductos.Text = textoBoton;
            }

            // medios de pago
            if (TipoTransaccionList.Items != null && TipoTransaccionList.Items.Count > 0)
            {
                string textoBoton = "Seleccionar todos";

                foreach (ListItem item in TipoTransaccionList.Items)
                {
                    if (item.Selected)
                    {
                        textoBoton = "Deseleccionar todos";
                        break;
                    }
                }

                ButtonTipoTransaccion.Text = textoBoton;
            }
        }

        /// <summary>
        /// Binds the station's products to the check list sorted by name and checks every item, so
        /// an untouched list means all products.
        /// </summary>
        private void TraerProductosEstacion(int idEstacion)
        {
            ProductoBL productoBL = new ProductoBL();
            List<Producto> productos = productoBL.TraerProductosEDS(idEstacion);

            //Trasladar arreglo a una lista de KeyValuePair
            List<KeyValuePair<int, string>> listProductos = new List<KeyValuePair<int, string>>();

            foreach (Producto producto in productos)
            {
                int id = producto.idProducto;
                string nombre = producto.nombreProducto;


                listProductos.Add(new KeyValuePair<int, string>(id, nombre));
            }

            ProductosList.Items.Clear();

            ProductosList.DataSource = listProductos.OrderBy(item => item.Value);
            ProductosList.DataValueField = "Key";
            ProductosList.DataTextField = "Value";

            ProductosList.DataBind();

            foreach (ListItem item in ProductosList.Items)
            {
                item.Selected = true;
            }
        }

        /// <summary>
        /// Binds positions by the text of numeroPosicionLocal; the sort is on that string, so "10"
        /// comes before "2". All items start checked.
        /// </summary>
        private void TraerPosicionesEstacion(int idEstacion)
        {
            PosicionBL posicionBL = new PosicionBL();
            List<Posicion> posiciones = posicionBL.TraerPosiciones(idEstacion);


            //Trasladar arreglo a una lista de KeyValuePair
            List<KeyValuePair<int, string>> listPosiciones = new List<KeyValuePair<int, string>>();

            foreach (Posicion posicion in posiciones)
            {
                int id = posicion.idPosicion;
                string nombre = posicion.numeroPosicionLocal.ToString();

                listPosiciones.Add(new KeyValuePair<int, string>(id, nombre));
            }

            PosicionesList.Items.Clear();

            PosicionesList.DataSource = listPosiciones.OrderBy(item => item.Value);
            PosicionesList.DataValueField = "Key";
            PosicionesList.DataTextField = "Value";

            PosicionesList.DataBind();

            foreach (ListItem item in PosicionesList.Items)
            {
                item.Selected = true;
            }
        }

        /// <summary>
        /// Payment types are the fixed codes EFEC and CRED; sorting by label puts Crédito before
        /// Efectivo. Both start checked.
        /// </summary>
        private void TraerTiposTransaccion()
        {
            //Trasladar arreglo a una lista de KeyValuePair
            List<KeyValuePair<string, string>> listTiposTransaccion = new List<KeyValuePair<string, string>>();
            listTiposTransaccion.Add(new KeyValuePair<string, string>("EFEC", "Efectivo"));
            listTiposTransaccion.Add(new KeyValuePair<string, string>("CRED", "Crédito"));

            TipoTransaccionList.Items.Clear();

            TipoTransaccionList.DataSource = listTiposTransaccion.OrderBy(item => item.Value);
            TipoTransaccionList.DataValueField = "Key";
            TipoTransaccionList.DataTextField = "Value";

            TipoTransaccionList.DataBind();

            foreach (ListItem item in TipoTransaccionList.Items)
            {
                item.Selected = true;
            }
        }

        private void TraerIsleros(int idEstacion)
        {
            IsleroBL isleroBL = new IsleroBL();
            List<Islero> isleros = isleroBL.TraerIsleros(idEstacion);

            //Trasladar arreglo a una lista de KeyValuePair
            List<KeyValuePair<int, string>> listIsleros = new List<KeyValuePair<int, string>>();

            foreach (Islero islero in isleros)
            {
                int id = islero.idIslero;
                string nombre = islero.cedula + "-" + islero.nombres + " " + islero.apellidos;

                listIsleros.Add(new KeyValuePair<int, string>(id, nombre));
            }

            DropDownListIslero.Items.Clear();

            DropDownListIslero.DataSource = listIsleros.OrderBy(item => item.Value);
            DropDownListIslero.DataValueField = "Key";
            DropDownListIslero.DataTextField = "Value";

            DropDownListIslero.DataBind();

            // Inserted after DataBind, since binding replaces the items.
            DropDownListIslero.Items.Insert(0, new System.Web.UI.WebControls.ListItem("Todos", "-1"));

            DropDownListIslero.SelectedValue = "-1";




        }

        /// <summary>
        /// Validates the form in order and stops at the first problem, showing its message and
        /// re-enabling the button. Only when every check passes is the filter built, queried and
        /// saved to ViewState.
        /// </summary>
        protected void LinkButtonConsultar_Click(object sender, EventArgs e)
        {

            //verificar si hay algún otro filtro
            if (!ExisteFiltro())
            {
                LabelMensaje.InnerText = "No ha seleccionado ningún criterio de consulta";
                LabelMensaje.Visible = true;
                return;
            }


            // Disabled while the handler runs; every return path below turns it back on.
            LinkButtonConsultar.Enabled = false;
            LabelMensaje.InnerText = "";
            LabelMensaje.Visible = false;

            int numeroRecibo = 0;
            // An empty box skips TryParse and leaves 0; text that is not an integer, such as
            // "12a", is rejected.
            if (TextBoxRecibo.Text.Length > 0 && !Int32.TryParse(TextBoxRecibo.Text, out numeroRecibo))
            {
                LabelMensaje.Visible = true;
                LabelMensaje.InnerText = "No es posible procesar el número de recibo. Verifique este campo";
                LinkButtonConsultar.Enabled = true;
                LinkButtonConsultar.Focus();
                return;
            }

            int dinero = -1;
            // Because of the short-circuit, -1 survives only when the box is empty. "12.5" or
            // "1,000" fails integer parsing and gets the decimals message; "abc" gets the generic
            // one.
            if (TextBoxDinero.Text.Length > 0 && !Int32.TryParse(TextBoxDinero.Text, out dinero))
            {
                if (TextBoxDinero.Text.Contains(",") || TextBoxDinero.Text.Contains("."))
                {
                    LabelMensaje.Visible = true;
                    LabelMensaje.InnerText = "No ingrese decimales en el campo Dinero y tampoco utilice separador de miles";
                    LinkButtonConsultar.Enabled = true;
                    LinkButtonConsultar.Focus();
                    return;
                }
                else
                {
                    LabelMensaje.Visible = true;
                    LabelMensaje.InnerText = "No es posible procesar el dinero ingresado. Verifique este campo";
                    LinkButtonConsultar.Enabled = true;
                    LinkButtonConsultar.Focus();
                    return;
                }
            }

            decimal galones = -1;
            // decimal.TryParse without a culture uses the server's current culture, so the
            // accepted decimal separator follows that setting.
            if (TextBoxGalones.Text.Length > 0 && !decimal.TryParse(TextBoxGalones.Text, out galones))
            {
                LabelMensaje.Visible = true;
                LabelMensaje.InnerText = "No es posible procesar los galones ingresados. Verifique este campo";
                LinkButtonConsultar.Enabled = true;
                LinkButtonConsultar.Focus();
                return;
            }

            string placa = null;
            if (TextBoxPlaca.Text.Length > 0)
            {
                placa = TextBoxPlaca.Text;
            }

            // Exactly one filled date box is rejected; both empty means no date range and leaves
            // both dates at MinValue.
            if ((TextBoxFechaInicial.Text.Length > 0 && TextBoxFechaFinal.Text.Length == 0) || (TextBoxFechaFinal.Text.Length > 0 && TextBoxFechaInicial.Text.Length == 0))
            {
                LabelMensaje.Visible = true;
                LabelMensaje.InnerText = "Debe ingresar tanto la fecha inicial como la final";
                LinkButtonConsultar.Enabled = true;
                LinkButtonConsultar.Focus();
                return;
            }

            DateTime fechaInicial = DateTime.MinValue;
            // Text that does not parse falls back to MinValue rather than raising a message here.
            if (TextBoxFechaInicial.Text.Length > 0 && !DateTime.TryParse(TextBoxFechaInicial.Text, out fechaInicial))
            {
                fechaInicial = DateTime.MinValue;
            }

            DateTime fechaFinal = DateTime.MinValue;
            if (TextBoxFechaFinal.Text.Length > 0 && !DateTime.TryParse(TextBoxFechaFinal.Text, out fechaFinal))
            {
                fechaFinal = DateTime.MinValue;
            }

            // With a valid initial date and an unparseable final one, the final becomes MinValue
            // and this check reports the order message; two unparseable dates both become MinValue
            // and pass.
            if (fechaInicial > fechaFinal)
            {
                LabelMensaje.Visible = true;
                LabelMensaje.InnerText = "La fecha inicial debe ser inferior a la final";
                LinkButtonConsultar.Enabled = true;
                LinkButtonConsultar.Focus();
                return;
            }

            TimeSpan time = fechaFinal - fechaInicial;

            // A span of 31 days passes and 32 is refused; Days drops partial days, so 31 days and
            // 23 hours still passes.
            if (time.Days > 31)
            {
                LabelMensaje.Visible = true;
                LabelMensaje.InnerText = "No puede realizar consultas con rangos de fecha mayores a 31 días";
                LinkButtonConsultar.Enabled = true;
                LinkButtonConsultar.Focus();
                return;
            }


            //posiciones seleccionadas
            List<int> posicionesSeleccionadas = new List<int>();

            foreach (ListItem item in PosicionesList.Items)
            {
                if (item.Selected)
                {
                    // Values were bound from integer ids, so parsing is expected to succeed; a
                    // failed parse would add 0.
                    Int32.TryParse(item.Value, out int idPosicion);

                    posicionesSeleccionadas.Add(idPosicion);
                }
            }

            bool filtrarPosiciones = true;

            // No checked position is an error; filtrarPosiciones ends up false only when every
            // position is checked.
            if (posicionesSeleccionadas.Count == 0)
            {
                LabelMensaje.Visible = true;
                LabelMensaje.InnerText = "Debe seleccionar por lo menos una posición para efectuar la consulta";
                LinkButtonConsultar.Enabled = true;
                LinkButtonConsultar.Focus();
                return;
            }
            else if (posicionesSeleccionadas.Count == PosicionesList.Items.Count)
            {
                filtrarPosiciones = false;
            }



            //productos seleccionados
            bool filtrarProductos = true;
            List<int> productosSeleccionados = new List<int>();

            foreach (ListItem item in ProductosList.Items)
            {
                if (item.Selected)
                {
                    Int32.TryParse(item.Value, out int idProducto);

                    productosSeleccionados.Add(idProducto);
                }
            }

            // Same rule for products: none checked is an error, and all checked clears
            // filtrarProductos.
            if (productosSeleccionados.Count == 0)
            {
                LabelMensaje.Visible = true;
                LabelMensaje.InnerText = "Debe seleccionar por lo menos un producto para efectuar la consulta";
                LinkButtonConsultar.Enabled = true;
                LinkButtonConsultar.Focus();
                return;
            }
            else if (productosSeleccionados.Count == ProductosList.Items.Count)
            {
                filtrarProductos = false;
            }

            //tipos transaccion
            bool filtrarTipoTransaccion = true;
            List<string> tiposTransaccionSeleccionados = new List<string>();

            foreach (ListItem item in TipoTransaccionList.Items)
            {
                if (item.Selected)
                {
                    tiposTransaccionSeleccionados.Add(item.Value);
                }
            }

            // Same rule for payment types, using the EFEC/CRED codes as values.
            if (tiposTransaccionSeleccionados.Count == 0)
            {
                LabelMensaje.Visible = true;
                LabelMensaje.InnerText = "Debe seleccionar por lo menos un tipo de transacción para efectuar la consulta";
                LinkButtonConsultar.Enabled = true;
                LinkButtonConsultar.Focus();
                return;

            }
            else if (tiposTransaccionSeleccionados.Count == TipoTransaccionList.Items.Count)
            {
                filtrarTipoTransaccion = false;
            }


            //Islero
            int idIslero = -1;
            if (!Int32.TryParse(DropDownListIslero.SelectedValue, out idIslero))
            {
                LabelMensaje.Visible = true;
                LabelMensaje.InnerText = "Problemas al procesar la información de los isleros. Vuelva a intentar";
                LinkButtonConsultar.Enabled = true;
                LinkButtonConsultar.Focus();
                return;
            }

            FiltroUltimasVentas filtro = new FiltroUltimasVentas()
            {
                IdEstacion = sessionSky.IdEstacion,
                numeroRecibo = numeroRecibo,
                fechaInicial = fechaInicial,
                fechaFinal = fechaFinal,
                dinero = dinero,
                volumen = galones,
                placa = placa,
                posicionesSeleccionadas = posicionesSeleccionadas,
                filtrarPosiciones = filtrarPosiciones,
                productosSeleccionados = productosSeleccionados,
                filtrarProductos = filtrarProductos,
                tiposTransaccionSeleccionados = tiposTransaccionSeleccionados,
                filtrarTipoTransaccion = filtrarTipoTransaccion,
                idIslero = idIslero
            };

            // The filter is stored after the query call, so paging, exports and later rebinds
            // reuse exactly these criteria.
            TraerUltimasVentasFiltro(filtro);

            this.FiltroUltimasVentas = filtro;

            LinkButtonConsultar.Enabled = true;
            LinkButtonConsultar.Focus();

        }

        /// <summary>
        /// Runs the sale query with the filter's criteria and binds the grid, showing the export
        /// links only when rows came back. On any exception it shows a server-problem message and
        /// hides both links. The station id passed comes from the session, not from
        /// filtro.IdEstacion.
        /// </summary>
        private void TraerUltimasVentasFiltro(FiltroUltimasVentas filtro)
        {
            if (filtro != null)
            {
                try
                {
                    VentaBL ventaBL = new VentaBL();
                    List<VentaResumida> listVentasResumidas = new List<VentaResumida>();

                    listVentasResumidas = ventaBL.TraerVentaResumidaFiltros(sessionSky.IdEstacion, filtro.numeroRecibo, filtro.fechaInicial, filtro.fechaFinal, filtro.dinero, filtro.volumen, filtro.placa, filtro.posicionesSeleccionadas, filtro.filtrarPosiciones, filtro.productosSeleccionados, filtro.filtrarProductos, filtro.tiposTransaccionSeleccionados, filtro.filtrarTipoTransaccion, filtro.idIslero);

                    GridViewVentas.DataSource = listVentasResumidas;
                    GridViewVentas.DataBind();

                    if (listVentasResumidas.Count.Equals(0))
                    {
                        LabelMensaje.InnerText = "La consulta no produjo resultados";
                        LabelMensaje.Visible = true;

                        // No rows hides both export links, so exports are only offered for a
                        // non-empty result.
                        LinkButtonExportarExcel.Visible = false;
                        LinkButtonVentasMes.Visible = false;
                    }
                    else
                    {
                        LinkButtonExportarExcel.Visible = true;

                        LinkButtonVentasMes.Visible = true;
                    }
                }
                catch (Exception ex)
                {
                    string mensaje = ex.StackTrace;
                    LabelMensaje.InnerText = "No fue posible efecutar su consulta. Problemas del servidor.";
                    LabelMensaje.Visible = true;

                    LinkButtonExportarExcel.Visible = false;
                    LinkButtonVentasMes.Visible = false;
                }
            }
        }

        /// <summary>
        /// A GridView bound to a DataSource must be rebound to change page, so the stored filter's
        /// query is rerun after setting the new index.
        /// </summary>
        protected void GridViewVentas_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            GridViewVentas.PageIndex = e.NewPageIndex;
            TraerUltimasVentasFiltro(FiltroUltimasVentas);
        }

        protected void GridViewVentas_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Select"))
            {
                // CommandArgument holds the row index within the current page, which is also the
                // index into DataKeys for that page.
                int indice = Convert.ToInt32(e.CommandArgument);

                // The first data key of the row is taken as the sale id and carried to Venta.aspx
                // through the session.
                sessionSky.IdVenta = Convert.ToInt32(GridViewVentas.DataKeys[indice].Values[0]);

                Session["SessionSky"] = sessionSky;

                Response.Redirect("Venta.aspx");

            }
        }

        /// <summary>
        /// Drops the stored filter and reruns the default query; unlike Limpiar, the form controls
        /// keep their values.
        /// </summary>
        protected void LinkButtonActualizar_Click(object sender, EventArgs e)
        {
            LabelMensaje.InnerText = "";
            LabelMensaje.Visible = false;

            //limpiar ViewState correspondiente
            FiltroUltimasVentas = null;

            TraerUltimasVentasFiltro(FiltroUltimasVentas);
        }

        protected void LinkButtonLimpiar_Click(object sender, EventArgs e)
        {
            if (!ExisteFiltro())
            {
                return;
            }

            TextBoxRecibo.Text = "";
            TextBoxDinero.Text = "";
            TextBoxGalones.Text = "";
            TextBoxPlaca.Text = "";

            TextBoxFechaInicial.Text = "";
            TextBoxFechaFinal.Text = "";

            if (ProductosList != null && ProductosList.Items != null)
            {
                foreach (ListItem item in ProductosList.Items)
                {
                    item.Selected = true;
                }
            }

            if (PosicionesList != null && PosicionesList.Items != null)
            {
                foreach (ListItem item in PosicionesList.Items)
                {
                    item.Selected = true;
                }
            }

            if (TipoTransaccionList != null && TipoTransaccionList.Items != null)
            {
                foreach (ListItem item in TipoTransaccionList.Items)
                {
                    item.Selected = true;
                }
            }

            DropDownListIslero.SelectedValue = "-1";

            LabelMensaje.InnerText = "";
            LabelMensaje.Visible = false;

            //limpiar ViewState correspondiente
            FiltroUltimasVentas = null;

            TraerUltimasVentasFiltro(FiltroUltimasVentas);
        }


        /// <summary>
        /// Sends the grid as HTML with an Excel content type. Paging is turned off and the stored
        /// query rerun so every row is rendered, then Response.End stops the normal page output
        /// after the grid markup.
        /// </summary>
        protected void LinkButtonExportarExcel_Click(object sender, EventArgs e)
        {
            string nombreArchivo = "Datos.xls";

            Response.Clear();
            Response.Buffer = true;
            Response.ClearContent();
            Response.ClearHeaders();
            Response.Charset = "";

            System.IO.StringWriter stringWrite = new System.IO.StringWriter();
            System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.ContentType = "application/vnd.ms-excel";

            Response.AddHeader("Content-Disposition", "attachment;filename=" + nombreArchivo);

            GridViewVentas.AllowPaging = false;
            TraerUltimasVentasFiltro(FiltroUltimasVentas);
            GridViewVentas.GridLines = GridLines.Both;
            GridViewVentas.HeaderStyle.Font.Bold = true;
            // Rendering the grid on its own, outside the page form, depends on
            // VerifyRenderingInServerForm being overridden below.
            GridViewVentas.RenderControl(htmlWrite);

            Response.Write(stringWrite.ToString());
            Response.End();

        }

        /// <summary>
        /// Builds an .xlsx from the monthly sales table, using the station and initial date of the
        /// stored filter; without a prior Consultar that date is DateTime.MinValue. The workbook is
        /// saved to a memory stream whose bytes are then copied to the response output.
        /// </summary>
        protected void LinkButtonExportarVentasMes_Click(object sender, EventArgs e)
        {
            VentaBL ventaBL = new VentaBL();

            DataTable dataTable = ventaBL.TraerVentasMes(FiltroUltimasVentas.IdEstacion, FiltroUltimasVentas.fechaInicial);

            var workbook = new ClosedXML.Excel.XLWorkbook();

            workbook.Worksheets.Add(dataTable, "tab1");

            HttpResponse response = HttpContext.Current.Response;

            response.Clear();
            response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
            response.AddHeader("content-disposition", "attachment;filename=\"VentasMes.xlsx\"");

            using (System.IO.MemoryStream myMemoryStream = new System.IO.MemoryStream())
            {
                workbook.SaveAs(myMemoryStream);
                myMemoryStream.WriteTo(response.OutputStream);
                myMemoryStream.Close();
            }
            response.End();

        }


        /// <summary>
        /// Left empty to lift ASP.NET's check that a server control renders inside a runat=server
        /// form, which the HTML export needs.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {

        }

        private bool ExisteFiltro()
        {
            bool filtro1 = TextBoxRecibo.Text.Length > 0 || TextBoxDinero.Text.Length > 0 || TextBoxGalones.Text.Length > 0 || TextBoxPlaca.Text.Length > 0 || TextBoxFechaInicial.Text.Length > 0 || TextBoxFechaFinal.Text.Length > 0;

            //checkbox
            #region checkbox productos

            bool filtro2 = false;

            if (ProductosList != null && ProductosList.Items != null)
            {
                foreach (ListItem item in ProductosList.Items)
                {
                    if (!item.Selected)
                    {
                        filtro2 = true;
                        break;
                    }
                }
            }

            #endregion checkbox productos

            #region checkbox posiciones

            bool filtro3 = false;

            if (PosicionesList != null && PosicionesList.Items != null)
            {
                foreach (ListItem item in PosicionesList.Items)
                {
                    if (!item.Selected)
                    {
                        filtro3 = true;
                        break;
                    }
                }
            }

            #endregion checkbox posiciones

            #region checkbox tipo trans

            bool filtro4 = false;

            if (TipoTransaccionList != null && TipoTransaccionList.Items != null)
            {
                foreach (ListItem item in TipoTransaccionList.Items)
                {
                    if (!item.Selected)
                    {
                        filtro4 = true;
                        break;
                    }
                }
            }

            #endregion checkbox tipo trans

            #region Operador

            bool filtro5 = false;

            int idIslero;

            if (Int32.TryParse(DropDownListIslero.SelectedValue, out idIslero) && idIslero != -1)
            {
                filtro5 = true;
            }

            #endregion Operador


            return filtro1 || filtro2 || filtro3 || filtro4 || filtro5;

        }
    }
}
