/*
 * Serves the web store: an owner's categories and products, and searches of store sales with their
 * detail lines. Queries are built from shared SELECT prefixes that rename columns to the entity
 * property names, with a WHERE clause appended by each method. Inserts and updates first run a
 * duplicate check (ExisteCategoria or ProductoDuplicado) and return its negative code without
 * writing anything. Otherwise they write, then return the new id or the number of affected rows.
 * The sales search runs one filter text twice in a single batch, so the detail table matches
 * exactly the sales returned.
 */
using System;
using System.Data;
using Entidades;

namespace IOTData
{
    /// <summary>
    /// Tienda (canastilla) de la web: categorias y productos del propietario (CategoriaProductoCanastilla,
    /// ProductoCanastilla) y consulta de las ventas de tienda (VentaCanastilla, DetalleVentaCanastilla).
    /// Las columnas van con los nombres de las entidades.
    /// </summary>
    public class CanastillaDA
    {
        /// <summary>
        /// Ends with a space so callers can append the WHERE clause directly. The alias
        /// IdCategoriaProducto matches the entity property.
        /// </summary>
        private const string SqlCategoria =
            "SELECT IdCategoriaProductoCanastilla AS IdCategoriaProducto, IdPropietarioEDS, NombreCategoria, Activo FROM CategoriaProductoCanastilla ";

        /// <summary>
        /// The LEFT JOIN keeps products whose category is missing and gives them an empty category
        /// name. COALESCE returns '' or 0 instead of NULL for the optional text columns and for
        /// ControlInventario.
        /// </summary>
        private const string SqlProducto =
            "SELECT p.IdProductoCanastilla AS IdProducto, p.IdPropietarioEDS, p.IdCategoriaProductoCanastilla AS IdCategoriaProducto, "
            + "COALESCE(c.NombreCategoria, '') AS NombreCategoriaProducto, COALESCE(p.CodigoBarras, '') AS CodigoBarras, "
            + "COALESCE(p.CodigoSistema, '') AS CodigoSistema, p.NombreProducto AS Nombre, COALESCE(p.DescripcionProducto, '') AS Descripcion, "
            + "COALESCE(p.Imagen, '') AS Imagen, p.PrecioUnitario AS Precio, p.Impuesto, COALESCE(p.ControlInventario, 0) AS ControlInventario, p.Activo "
            + "FROM ProductoCanastilla p LEFT JOIN CategoriaProductoCanastilla c ON c.IdCategoriaProductoCanastilla = p.IdCategoriaProductoCanastilla ";

        /// <summary>Filtro comun de las ventas: cada parametro NULL no filtra.</summary>
        private const string SqlFiltroVentas =
            "FROM VentaCanastilla vc LEFT JOIN Islero i ON i.IdIslero = vc.IdIslero "
            + "WHERE (@idEstacion IS NULL OR vc.IdEstacion = @idEstacion) AND (@id IS NULL OR vc.IdVentaCanastilla = @id) "
            + "AND (@recibo IS NULL OR vc.Recibo = @recibo) AND (@desde IS NULL OR vc.Fecha >= @desde) AND (@hasta IS NULL OR vc.Fecha < @hasta) "
            + "AND (@islas IS NULL OR FIND_IN_SET(vc.NumeroIslaLocal, @islas) > 0) AND (@cedula IS NULL OR i.Cedula = @cedula) ";

        // ------------------------------------------------------------ categorias

        public DataTable TraerCategoriasProductoCanastilla(int pIdPropietarioEDS)
        {
            // Categories of one owner, sorted by name.
            return Conexion.TraerTabla(SqlCategoria + "WHERE IdPropietarioEDS = @idPropietario ORDER BY NombreCategoria", "@idPropietario", pIdPropietarioEDS);
        }

        /// <summary>
        /// One row when the id exists, otherwise an empty table.
        /// </summary>
        public DataTable TraerCategoriaProductoCanastilla(int pIdCategoria)
        {
            return Conexion.TraerTabla(SqlCategoria + "WHERE IdCategoriaProductoCanastilla = @id", "@id", pIdCategoria);
        }

        /// <summary>Id nuevo, -1 si el propietario ya tiene una categoria con ese nombre.</summary>
        public int InsertarCategoriaProductoCanastilla(CategoriaProductoCanastilla pCategoria)
        {
            // A name the owner already uses stops the insert with -1 before anything is written.
            if (ExisteCategoria(pCategoria))
                return -1;
            // LAST_INSERT_ID() is read in the same batch and connection as the INSERT, so it is
            // this row's id.
            return Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO CategoriaProductoCanastilla (IdPropietarioEDS, NombreCategoria, Activo) VALUES (@idPropietario, @nombre, @activo); SELECT LAST_INSERT_ID();",
                "@idPropietario", pCategoria.IdPropietarioEDS, "@nombre", pCategoria.NombreCategoria, "@activo", pCategoria.Activo));
        }

        /// <summary>Filas actualizadas, -1 si otra categoria del propietario tiene ese nombre.</summary>
        public int ActualizarCategoriaProductoCanastilla(CategoriaProductoCanastilla pCategoria)
        {
            // Same name check as the insert. The check skips the category's own id, so saving with
            // an unchanged name passes.
            if (ExisteCategoria(pCategoria))
                return -1;
            // IdPropietarioEDS must also match, so a category of another owner is left unchanged
            // and 0 comes back.
            return Conexion.Ejecutar(
                "UPDATE CategoriaProductoCanastilla SET NombreCategoria = @nombre, Activo = @activo WHERE IdCategoriaProductoCanastilla = @id AND IdPropietarioEDS = @idPropietario",
                "@nombre", pCategoria.NombreCategoria, "@activo", pCategoria.Activo, "@id", pCategoria.IdCategoriaProducto, "@idPropietario", pCategoria.IdPropietarioEDS);
        }

        /// <summary>
        /// Looks for another category of the same owner with the same name, leaving out the row
        /// whose id the entity carries. Escalar returns null when no such category exists.
        /// </summary>
        private static bool ExisteCategoria(CategoriaProductoCanastilla pCategoria)
        {
            return Conexion.Escalar(
                "SELECT 1 FROM CategoriaProductoCanastilla WHERE IdPropietarioEDS = @idPropietario AND NombreCategoria = @nombre AND IdCategoriaProductoCanastilla <> @id",
                "@idPropietario", pCategoria.IdPropietarioEDS, "@nombre", pCategoria.NombreCategoria, "@id", pCategoria.IdCategoriaProducto) != null;
        }

        // ------------------------------------------------------------ productos

        public DataTable TraerProductosCanastillaPorPropietarioEDS(int pIdPropietarioEDS)
        {
            // LEFT JOIN from SqlProducto, so products without a category are listed too, sorted by
            // product name.
            return Conexion.TraerTabla(SqlProducto + "WHERE p.IdPropietarioEDS = @idPropietario ORDER BY p.NombreProducto", "@idPropietario", pIdPropietarioEDS);
        }

        public DataTable TraerProductosCanastillaPorCategoria(int pIdCategoria)
        {
            // Filters on the product's category column, so only products assigned to that category
            // come back.
            return Conexion.TraerTabla(SqlProducto + "WHERE p.IdCategoriaProductoCanastilla = @idCategoria ORDER BY p.NombreProducto", "@idCategoria", pIdCategoria);
        }

        public DataTable TraerProductoCanastilla(int pIdProducto)
        {
            // One row when the product exists, otherwise an empty table.
            return Conexion.TraerTabla(SqlProducto + "WHERE p.IdProductoCanastilla = @id", "@id", pIdProducto);
        }

        /// <summary>Id nuevo; -1, -2, -3 si el propietario ya tiene ese nombre, codigo de sistema o codigo de barras.</summary>
        public int InsertarProductoCanastilla(ProductoCanastilla pProducto, int pIdUsuario)
        {
            // Name, system code and barcode are checked in a single query. Any negative code is
            // returned as is and nothing is inserted.
            int duplicado = ProductoDuplicado(pProducto);
            if (duplicado < 0)
                return duplicado;
            // ParametrosProducto adds @idUsuario as the extra pair. The new id comes from
            // LAST_INSERT_ID() in the same batch.
            return Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO ProductoCanastilla (IdPropietarioEDS, IdCategoriaProductoCanastilla, CodigoBarras, CodigoSistema, NombreProducto, DescripcionProducto, "
                + "PrecioUnitario, Impuesto, ControlInventario, Imagen, Activo, IdUsuario) VALUES (@idPropietario, @idCategoria, @codigoBarras, @codigoSistema, "
                + "@nombre, @descripcion, @precio, @impuesto, @controlInventario, @imagen, @activo, @idUsuario); SELECT LAST_INSERT_ID();",
                ParametrosProducto(pProducto, "@idUsuario", pIdUsuario)));
        }

        /// <summary>Filas actualizadas; -1, -2, -3 como al insertar (sin contar el mismo producto).</summary>
        public int ActualizarProductoCanastilla(ProductoCanastilla pProducto)
        {
            // Same check as the insert. The product's own id is excluded, so keeping its current
            // name or codes is not a duplicate.
            int duplicado = ProductoDuplicado(pProducto);
            if (duplicado < 0)
                return duplicado;
            // The extra pair here is @id. The owner condition means a product of another owner is
            // not updated and 0 rows come back. IdUsuario is not changed on update.
            return Conexion.Ejecutar(
                "UPDATE ProductoCanastilla SET IdCategoriaProductoCanastilla = @idCategoria, CodigoBarras = @codigoBarras, CodigoSistema = @codigoSistema, "
                + "NombreProducto = @nombre, DescripcionProducto = @descripcion, PrecioUnitario = @precio, Impuesto = @impuesto, "
                + "ControlInventario = @controlInventario, Imagen = @imagen, Activo = @activo WHERE IdProductoCanastilla = @id AND IdPropietarioEDS = @idPropietario",
                ParametrosProducto(pProducto, "@id", pProducto.IdProducto));
        }

        /// <summary>
        /// Builds the alternating name and value list that Conexion expects, with one caller-chosen
        /// pair at the end. Values left null become DBNull in Conexion.Comando.
        /// </summary>
        private static object[] ParametrosProducto(ProductoCanastilla pProducto, string pNombre, object pValor)
        {
            return new object[] { "@idPropietario", pProducto.IdPropietarioEDS, "@idCategoria", pProducto.IdCategoriaProducto,
                "@codigoBarras", pProducto.CodigoBarras, "@codigoSistema", pProducto.CodigoSistema, "@nombre", pProducto.Nombre,
                "@descripcion", pProducto.Descripcion, "@precio", pProducto.Precio, "@impuesto", pProducto.Impuesto,
                "@controlInventario", pProducto.ControlInventario, "@imagen", pProducto.Imagen, "@activo", pProducto.Activo, pNombre, pValor };
        }

        /// <summary>0, o -1 nombre, -2 codigo de sistema, -3 codigo de barras ya usados por otro producto del propietario.</summary>
        private static int ProductoDuplicado(ProductoCanastilla pProducto)
        {
            // In MySQL a comparison yields 1 or 0, so each SUM counts the matching products. With
            // no other product of the owner the sums are NULL, and COALESCE makes them 0. Empty
            // codes never count because of the <> '' test, and null codes are sent as '', so
            // products without codes do not clash.
            DataTable dt = Conexion.TraerTabla(
                "SELECT COALESCE(SUM(NombreProducto = @nombre), 0) AS Nombre, COALESCE(SUM(CodigoSistema = @codigoSistema AND @codigoSistema <> ''), 0) AS CodigoSistema, "
                + "COALESCE(SUM(CodigoBarras = @codigoBarras AND @codigoBarras <> ''), 0) AS CodigoBarras FROM ProductoCanastilla "
                + "WHERE IdPropietarioEDS = @idPropietario AND IdProductoCanastilla <> @id",
                "@nombre", pProducto.Nombre, "@codigoSistema", pProducto.CodigoSistema ?? "", "@codigoBarras", pProducto.CodigoBarras ?? "",
                "@idPropietario", pProducto.IdPropietarioEDS, "@id", pProducto.IdProducto);
            // An aggregate without GROUP BY always returns exactly one row. The name is checked
            // first, so a product clashing on both name and barcode gets -1.
            if (Convert.ToInt32(dt.Rows[0]["Nombre"]) > 0) return -1;
            // Example: a unique name with a system code already used by another product of the
            // owner gives -2.
            if (Convert.ToInt32(dt.Rows[0]["CodigoSistema"]) > 0) return -2;
            // Reached only when the name and system code are free. A barcode in use gives -3.
            if (Convert.ToInt32(dt.Rows[0]["CodigoBarras"]) > 0) return -3;
            return 0;
        }

        // ------------------------------------------------------------ ventas de tienda

        /// <summary>
        /// T0 las ventas (mas recientes primero) con el islero, T1 el detalle de esas ventas. Parametros
        /// null no filtran; pIslas: numeros de isla separados por coma; pHasta excluido.
        /// </summary>
        public DataSet TraerVentasCanastilla(int? pIdEstacion, int? pIdVentaCanastilla, int? pRecibo, DateTime? pDesde, DateTime? pHasta, string pIslas, string pCedulaIslero)
        {
            // Both statements share the same parameters. Nulls become DBNull, so each (@x IS NULL
            // OR ...) test is true and that filter is off. FIND_IN_SET with "1,3" matches sales of
            // islands 1 and 3, and pHasta uses <, so a sale exactly at that time is left out. T1
            // joins the same filter as a subquery, so it holds only lines of sales that are in T0.
            // Each line uses its stored product name unless that is empty, and then the current
            // catalog name.
            return Conexion.TraerDataSet(
                "SELECT vc.IdVentaCanastilla, vc.Recibo, vc.IdEstacion, vc.Fecha, COALESCE(vc.Nit, '') AS Nit, COALESCE(vc.Cliente, '') AS Cliente, "
                + "vc.ValorBruto, vc.Impuesto, vc.Descuento, vc.ValorNeto, vc.IdIslero, vc.NumeroIslaLocal, vc.Anulada, vc.FechaAnulada, "
                + "COALESCE(vc.Motivo, '') AS Motivo, COALESCE(vc.Responsable, '') AS Responsable, COALESCE(i.Cedula, '') AS Cedula, "
                + "COALESCE(i.Nombres, '') AS Nombres, COALESCE(i.Apellidos, '') AS Apellidos "
                + SqlFiltroVentas + "ORDER BY vc.Fecha DESC, vc.IdVentaCanastilla DESC; "
                + "SELECT d.IdVentaCanastilla, COALESCE(NULLIF(d.NombreProducto, ''), p.NombreProducto, '') AS NombreProducto, d.PrecioUnitario, d.Cantidad, "
                + "d.Impuesto, d.Total FROM DetalleVentaCanastilla d JOIN (SELECT vc.IdVentaCanastilla " + SqlFiltroVentas + ") v ON v.IdVentaCanastilla = d.IdVentaCanastilla "
                + "LEFT JOIN ProductoCanastilla p ON p.IdProductoCanastilla = d.IdProductoCanastilla "
                + "ORDER BY d.IdDetalleVentaCanastilla;",
                "@idEstacion", pIdEstacion, "@id", pIdVentaCanastilla, "@recibo", pRecibo, "@desde", pDesde, "@hasta", pHasta,
                "@islas", pIslas, "@cedula", pCedulaIslero);
        }

        /// <summary>pColumna: Nit o Cliente. Filas actualizadas.</summary>
        public int ActualizarDatoClienteVentaCanastilla(int pIdVentaCanastilla, string pColumna, string pValor)
        {
            // Only the two fixed column names can reach the SQL text. Any pColumna other than
            // "Nit" updates Cliente, and the value itself goes as a parameter.
            return Conexion.Ejecutar(
                "UPDATE VentaCanastilla SET " + (pColumna == "Nit" ? "Nit" : "Cliente") + " = @valor WHERE IdVentaCanastilla = @id",
                "@valor", pValor, "@id", pIdVentaCanastilla);
        }
    }
}
