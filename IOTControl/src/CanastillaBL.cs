/*
 * Converts the tables that CanastillaDA returns into shop entities: an owner's categories and
 * products, and a station's shop sales. Insert and update requests go back to CanastillaDA, and
 * its result codes are returned unchanged. Each method creates a new data-access object per call,
 * so no state is kept between calls. The export list and the bulk upload use the same product
 * fields, so a list from TraerProductosCanasta can be edited and sent back through
 * SubirProductosCanasta, which matches rows by system code. All sale queries go through one
 * private reader that joins sale headers to their detail lines, and single lookups return an empty
 * object instead of null.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Tienda (canastilla) de la web: categorias y productos del propietario, cargue de productos y
    /// consulta de las ventas de tienda de la estacion.
    /// </summary>
    public class CanastillaBL
    {
        // ------------------------------------------------------------ categorias

        public List<CategoriaProductoCanastilla> TraerCategoriasProductoCanastilla(int idPropietarioEDS)
        {
            List<CategoriaProductoCanastilla> lista = new List<CategoriaProductoCanastilla>();
            // Each row becomes one category through CrearCategoria; an empty table gives an empty
            // list, not null.
            foreach (DataRow fila in new CanastillaDA().TraerCategoriasProductoCanastilla(idPropietarioEDS).Rows)
                lista.Add(CrearCategoria(fila));
            return lista;
        }

        public CategoriaProductoCanastilla TraerCategoriaProductoCanastilla(int idCategoria)
        {
            DataTable dt = new CanastillaDA().TraerCategoriaProductoCanastilla(idCategoria);
            // With no row, this returns a new category whose IdCategoriaProducto is 0, so callers
            // should test that id instead of testing for null.
            return dt.Rows.Count > 0 ? CrearCategoria(dt.Rows[0]) : new CategoriaProductoCanastilla();
        }

        /// <summary>Id nuevo, -1 nombre repetido.</summary>
        public int InsertarCategoriaProductoCanastilla(CategoriaProductoCanastilla categoria)
        {
            // The data layer's value is returned as is, so -1 must be checked before the result is
            // used as an id.
            return new CanastillaDA().InsertarCategoriaProductoCanastilla(categoria);
        }

        /// <summary>1 actualizada, 0 no existe, -1 nombre repetido.</summary>
        public int ActualizarCategoriaProductoCanastilla(CategoriaProductoCanastilla categoria)
        {
            // No validation is done here; the data layer's count or code is passed straight
            // through.
            return new CanastillaDA().ActualizarCategoriaProductoCanastilla(categoria);
        }

        /// <summary>
        /// The id and Activo columns go through Convert, so they must hold values, while a DBNull
        /// name becomes an empty string through ToString.
        /// </summary>
        private static CategoriaProductoCanastilla CrearCategoria(DataRow fila)
        {
            return new CategoriaProductoCanastilla
            {
                IdCategoriaProducto = Convert.ToInt32(fila["IdCategoriaProducto"]),
                IdPropietarioEDS = Convert.ToInt32(fila["IdPropietarioEDS"]),
                NombreCategoria = fila["NombreCategoria"].ToString(),
                Activo = Convert.ToBoolean(fila["Activo"])
            };
        }

        // ------------------------------------------------------------ productos

        public List<ProductoCanastilla> TraerProductosCanastillaPorPropietarioEDS(int idPropietarioEDS)
        {
            return CrearProductos(new CanastillaDA().TraerProductosCanastillaPorPropietarioEDS(idPropietarioEDS));
        }

        public List<ProductoCanastilla> TraerProductosCanastillaPorCategoria(int idCategoria)
        {
            // Same mapping as the owner query; only the data-layer filter differs.
            return CrearProductos(new CanastillaDA().TraerProductosCanastillaPorCategoria(idCategoria));
        }

        public ProductoCanastilla TraerProductoCanastilla(int idProducto)
        {
            List<ProductoCanastilla> lista = CrearProductos(new CanastillaDA().TraerProductoCanastilla(idProducto));
            // The product is mapped through the list reader and the first row is taken; with no
            // row, a new product with IdProducto 0 is returned.
            return lista.Count > 0 ? lista[0] : new ProductoCanastilla();
        }

        /// <summary>Id nuevo; -1 nombre, -2 codigo de sistema, -3 codigo de barras repetidos. Guarda quien lo creo.</summary>
        public int InsertarProductoCanastilla(ProductoCanastilla producto, LogOperacion logOperacion)
        {
            // Only the user id from logOperacion reaches the data layer; its IdEstacion is not
            // passed.
            return new CanastillaDA().InsertarProductoCanastilla(producto, logOperacion.IdUsuario);
        }

        /// <summary>1 actualizado, 0 no existe; -1, -2, -3 como al insertar.</summary>
        public int ActualizarProductoCanastilla(ProductoCanastilla producto)
        {
            return new CanastillaDA().ActualizarProductoCanastilla(producto);
        }

        /// <summary>Productos del propietario con las columnas del archivo de cargue.</summary>
        public List<ProductoCanastaModel> TraerProductosCanasta(int idPropietarioEDS)
        {
            List<ProductoCanastaModel> lista = new List<ProductoCanastaModel>();
            // Price and tax become text in the current culture, and SubirProductosCanasta reads
            // them back with Convert.ToDecimal in the current culture, so a list exported and
            // uploaded under the same culture keeps its numbers.
            foreach (ProductoCanastilla producto in TraerProductosCanastillaPorPropietarioEDS(idPropietarioEDS))
                lista.Add(new ProductoCanastaModel
                {
                    Nombre = producto.Nombre,
                    Descripcion = producto.Descripcion,
                    CodigoBarras = producto.CodigoBarras,
                    CodigoSistema = producto.CodigoSistema,
                    Precio = producto.Precio.ToString(),
                    Impuesto = producto.Impuesto.ToString()
                });
            return lista;
        }

        /// <summary>
        /// Actualiza el producto del propietario que tiene el mismo codigo de sistema, o lo crea (activo, sin
        /// categoria). Devuelve cuantos se guardaron; los repetidos (nombre, codigos) no se guardan.
        /// </summary>
        public int SubirProductosCanasta(List<ProductoCanastaModel> productos, int idPropietarioEDS, int idEstacion, int idUsuario)
        {
            // Existing products are read once before the loop, and products inserted during the
            // loop are not added to this list. A later row that repeats a newly inserted system
            // code therefore takes the insert path again, where the documented -2 keeps it from
            // being counted.
            List<ProductoCanastilla> existentes = TraerProductosCanastillaPorPropietarioEDS(idPropietarioEDS);
            int guardados = 0;
            foreach (ProductoCanastaModel modelo in productos)
            {
                // A row matches only a product with a non-empty, equal system code, so a row with
                // an empty code never matches and is always inserted. Several rows with the same
                // existing code update the same object, and the last row's values are the ones
                // saved.
                ProductoCanastilla producto = existentes.Find(p => p.CodigoSistema != "" && p.CodigoSistema == modelo.CodigoSistema)
                    ?? new ProductoCanastilla { IdPropietarioEDS = idPropietarioEDS, Activo = true, Imagen = "" };
                producto.Nombre = modelo.Nombre;
                producto.Descripcion = modelo.Descripcion;
                producto.CodigoBarras = modelo.CodigoBarras;
                producto.CodigoSistema = modelo.CodigoSistema;
                // Convert.ToDecimal turns null text into 0 and throws FormatException on text it
                // cannot read. That exception stops the loop, and the earlier rows stay saved.
                producto.Precio = Convert.ToDecimal(modelo.Precio);
                producto.Impuesto = Convert.ToDecimal(modelo.Impuesto);
                // IdProducto is above 0 only for products found in existentes, because new objects
                // keep the default 0.
                int resultado = producto.IdProducto > 0 ? ActualizarProductoCanastilla(producto)
                    : InsertarProductoCanastilla(producto, new LogOperacion { IdEstacion = idEstacion, IdUsuario = idUsuario });
                // Only positive results are counted. Example: three rows that update one product
                // (1), insert one (new id 57) and repeat a name (-1) give 2.
                if (resultado > 0)
                    guardados++;
            }
            return guardados;
        }

        private static List<ProductoCanastilla> CrearProductos(DataTable dt)
        {
            List<ProductoCanastilla> lista = new List<ProductoCanastilla>();
            // Cantidad is not read from the row; every product read here gets 1.
            foreach (DataRow fila in dt.Rows)
                lista.Add(new ProductoCanastilla
                {
                    IdProducto = Convert.ToInt32(fila["IdProducto"]),
                    IdPropietarioEDS = Convert.ToInt32(fila["IdPropietarioEDS"]),
                    IdCategoriaProducto = Convert.ToInt32(fila["IdCategoriaProducto"]),
                    NombreCategoriaProducto = fila["NombreCategoriaProducto"].ToString(),
                    CodigoBarras = fila["CodigoBarras"].ToString(),
                    CodigoSistema = fila["CodigoSistema"].ToString(),
                    Nombre = fila["Nombre"].ToString(),
                    Descripcion = fila["Descripcion"].ToString(),
                    Imagen = fila["Imagen"].ToString(),
                    Precio = Convert.ToDecimal(fila["Precio"]),
                    Impuesto = Convert.ToDecimal(fila["Impuesto"]),
                    ControlInventario = Convert.ToBoolean(fila["ControlInventario"]),
                    Activo = Convert.ToBoolean(fila["Activo"]),
                    Cantidad = 1
                });
            return lista;
        }

        // ------------------------------------------------------------ ventas de tienda

        public List<Isla> TraerIslasEstacion(int idEstacion)
        {
            // Delegates to EstacionBL without any shop-specific filtering.
            return new EstacionBL().traerIslas(idEstacion);
        }

        /// <summary>Ventas del dia fecha (yyyy-MM-dd).</summary>
        public List<VentaCanastilla> TraerVentasCanastillaPorFecha(int idEstacion, string fecha)
        {
            // DateTime.Parse reads fecha in the current culture and Date drops any time of day, so
            // the range runs from that midnight to the next one.
            DateTime dia = DateTime.Parse(fecha).Date;
            return TraerVentas(idEstacion, null, null, dia, dia.AddDays(1), null, null);
        }

        public List<VentaCanastilla> TraerVentasCanastillaPorRecibo(int idEstacion, int recibo)
        {
            // Only the station and the receipt number filter the query, with no date range, so a
            // receipt with that number from any day at the station is returned.
            return TraerVentas(idEstacion, null, recibo, null, null, null, null);
        }

        /// <summary>
        /// Ventas de la estacion, las mas recientes primero, con su detalle. islas: numeros de isla separados por
        /// coma; cedulaIslero: solo las de ese islero; null no filtra. Fechas: dias desde fechaInicial hasta
        /// fechaFinal incluido; MinValue / MaxValue no limitan.
        /// </summary>
        public List<VentaCanastilla> TraerUltimasVentasCanastillaPorEstacion(int idEstacion, string islas, string cedulaIslero, DateTime fechaInicial, DateTime fechaFinal)
        {
            // MinValue and MaxValue become null, so the data layer applies no bound. fechaFinal
            // moves to the next midnight so that its whole day is included, while fechaInicial is
            // passed with its time of day unchanged.
            return TraerVentas(idEstacion, null, null, fechaInicial == DateTime.MinValue ? (DateTime?)null : fechaInicial,
                fechaFinal == DateTime.MaxValue ? (DateTime?)null : fechaFinal.Date.AddDays(1), islas, cedulaIslero);
        }

        /// <summary>La venta con su islero, anulacion, detalle y pagos (los de VentaBL.traerVentaCanastilla).</summary>
        public VentaCanastilla TraerVentaCanastilla(int idVentaCanastilla)
        {
            // The station is null here, so the sale is found by its id alone.
            List<VentaCanastilla> ventas = TraerVentas(null, idVentaCanastilla, null, null, null, null, null);
            // When no sale is found, a new one gets the same 1900 FechaAnulada that TraerVentas
            // uses for sales that are not voided.
            VentaCanastilla venta = ventas.Count > 0 ? ventas[0] : new VentaCanastilla { FechaAnulada = new DateTime(1900, 1, 1) };
            // Payments are always replaced with the ones from VentaBL instead of the shop query. A
            // null pagosVenta gives an empty list, and payments are fetched even when the sale was
            // not found.
            venta.pagoVentaCanastilla = new List<PagoVentaCanastilla>();
            foreach (PagoVenta pago in new VentaBL().traerVentaCanastilla(idVentaCanastilla).pagosVenta ?? new List<PagoVenta>())
                venta.pagoVentaCanastilla.Add(new PagoVentaCanastilla { idFormaPago = pago.idFormaPago, valor = pago.valor, referenciaPago = pago.referenciaPago });
            return venta;
        }

        public bool ActualizarNitVentaCanastilla(int idVentaCanastilla, string nit)
        {
            // The column name is passed as text, as in ActualizarClienteVentaCanastilla; the
            // result is true only when the data layer reports at least one changed row.
            return new CanastillaDA().ActualizarDatoClienteVentaCanastilla(idVentaCanastilla, "Nit", nit) > 0;
        }

        public bool ActualizarClienteVentaCanastilla(int idVentaCanastilla, string cliente)
        {
            return new CanastillaDA().ActualizarDatoClienteVentaCanastilla(idVentaCanastilla, "Cliente", cliente) > 0;
        }

        private static List<VentaCanastilla> TraerVentas(int? idEstacion, int? idVenta, int? recibo, DateTime? desde, DateTime? hasta, string islas, string cedula)
        {
            // Table 0 holds one row per sale and table 1 holds the detail lines, linked by
            // IdVentaCanastilla; the returned list keeps table 0's order.
            DataSet ds = new CanastillaDA().TraerVentasCanastilla(idEstacion, idVenta, recibo, desde, hasta, islas, cedula);
            List<VentaCanastilla> lista = new List<VentaCanastilla>();
            // Maps each sale id to the object already in lista, so detail lines are added to the
            // same instances that are returned.
            Dictionary<int, VentaCanastilla> porId = new Dictionary<int, VentaCanastilla>();
            foreach (DataRow fila in ds.Tables[0].Rows)
            {
                VentaCanastilla venta = new VentaCanastilla
                {
                    idVentaCanastilla = Convert.ToInt32(fila["IdVentaCanastilla"]),
                    recibo = Convert.ToInt32(fila["Recibo"]),
                    idEstacion = Convert.ToInt32(fila["IdEstacion"]),
                    fechaVenta = Convert.ToDateTime(fila["Fecha"]),
                    nit = fila["Nit"].ToString(),
                    cliente = fila["Cliente"].ToString(),
                    valorBruto = Convert.ToDecimal(fila["ValorBruto"]),
                    impuesto = Convert.ToDecimal(fila["Impuesto"]),
                    descuento = Convert.ToDecimal(fila["Descuento"]),
                    valorNeto = Convert.ToDecimal(fila["ValorNeto"]),
                    idIslero = Convert.ToInt32(fila["IdIslero"]),
                    numeroIslaLocal = Convert.ToInt32(fila["NumeroIslaLocal"]),
                    Anulada = Convert.ToBoolean(fila["Anulada"]),
                    // Sin anular: año 1900, como lo espera la pagina de la venta.
                    FechaAnulada = fila["FechaAnulada"] == DBNull.Value ? new DateTime(1900, 1, 1) : Convert.ToDateTime(fila["FechaAnulada"]),
                    Motivo = fila["Motivo"].ToString(),
                    Responsable = fila["Responsable"].ToString(),
                    Cedula = fila["Cedula"].ToString(),
                    Nombres = fila["Nombres"].ToString(),
                    Apellidos = fila["Apellidos"].ToString(),
                    detalleVentaCanastilla = new List<DetalleVentaCanastilla>()
                };
                lista.Add(venta);
                // The indexer overwrites, so if table 0 repeated an id, both rows stay in lista
                // but detail lines attach only to the later one.
                porId[venta.idVentaCanastilla] = venta;
            }
            // Each detail row's IdVentaCanastilla must belong to a sale in table 0; otherwise the
            // dictionary lookup throws KeyNotFoundException.
            foreach (DataRow fila in ds.Tables[1].Rows)
                porId[Convert.ToInt32(fila["IdVentaCanastilla"])].detalleVentaCanastilla.Add(new DetalleVentaCanastilla
                {
                    idVentaCanastilla = Convert.ToInt32(fila["IdVentaCanastilla"]),
                    nombreProducto = fila["NombreProducto"].ToString(),
                    precioUnitario = Convert.ToDecimal(fila["PrecioUnitario"]),
                    cantidad = Convert.ToInt32(fila["Cantidad"]),
                    impuesto = Convert.ToDecimal(fila["Impuesto"]),
                    total = Convert.ToDecimal(fila["Total"])
                });
            return lista;
        }
    }
}
