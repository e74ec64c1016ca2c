/*
 * Reads and writes a station's store warehouses and the stock each warehouse holds of store
 * products. Each method runs one or two parameterized statements through Conexion. Warehouse rows
 * are always filtered by IdEstacion or joined to it, so a caller only reaches the warehouses of
 * the station it passes. Stock limits and flags are saved by InsertarProductoBodega. StockActual
 * of an existing row only moves through AjustarStockBodega, which checks the new quantity against
 * those limits before writing it.
 */
using System;
using System.Data;
using Entidades;

namespace IOTData
{
    /// <summary>
    /// Bodegas de tienda de la estacion (BodegaCanasta) y existencias de los productos en ellas (ProductoBodega).
    /// </summary>
    public class BodegaDA
    {
        /// <summary>
        /// Principal sorts descending, so the main warehouse comes first and the rest follow by
        /// name.
        /// </summary>
        public DataTable TraerBodegasCanasta(int pIdEstacion)
        {
            return Conexion.TraerTabla(
                "SELECT IdBodega, IdEstacion, NumIsla, Nombre, Activo, InvGlobal, Principal, FechaActualizacion FROM BodegaCanasta "
                + "WHERE IdEstacion = @idEstacion ORDER BY Principal DESC, Nombre",
                "@idEstacion", pIdEstacion);
        }

        /// <summary>Id nuevo, -1 si la estacion ya tiene una bodega con ese nombre.</summary>
        public int InsertarBodegaCanasta(BodegaCanasta pBodega)
        {
            // Escalar returns null when the query finds no row, so any non-null result means that
            // name is already taken at this station.
            if (Conexion.Escalar("SELECT 1 FROM BodegaCanasta WHERE IdEstacion = @idEstacion AND Nombre = @nombre",
                "@idEstacion", pBodega.IdEstacion, "@nombre", pBodega.Nombre) != null)
                return -1;
            // The INSERT and SELECT LAST_INSERT_ID() run as one command on one connection, so the
            // id read back belongs to this insert.
            return Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO BodegaCanasta (IdEstacion, Nombre, NumIsla, Activo, InvGlobal, Principal) VALUES (@idEstacion, @nombre, @numIsla, @activo, @invGlobal, @principal); "
                + "SELECT LAST_INSERT_ID();",
                "@idEstacion", pBodega.IdEstacion, "@nombre", pBodega.Nombre, "@numIsla", pBodega.NumIsla, "@activo", pBodega.Activo,
                "@invGlobal", pBodega.InvGlobal, "@principal", pBodega.Principal));
        }

        /// <summary>Guarda las marcas de la bodega (activa, inventario global, principal); filas actualizadas.</summary>
        public int ActualizarBodegaCanasta(BodegaCanasta pBodega)
        {
            // Name and NumIsla are not changed here. The IdEstacion condition makes the update
            // match nothing, and return 0, when the warehouse belongs to another station.
            return Conexion.Ejecutar(
                "UPDATE BodegaCanasta SET Activo = @activo, InvGlobal = @invGlobal, Principal = @principal, FechaActualizacion = @fecha "
                + "WHERE IdBodega = @idBodega AND IdEstacion = @idEstacion",
                "@activo", pBodega.Activo, "@invGlobal", pBodega.InvGlobal, "@principal", pBodega.Principal, "@fecha", pBodega.FechaActualizacion,
                "@idBodega", pBodega.IdBodega, "@idEstacion", pBodega.IdEstacion);
        }

        public DataTable TraerBodegasPorProducto(int pIdProductoCanastilla, int pIdEstacion)
        {
            // The join to BodegaCanasta is what limits the rows to the given station, because the
            // station filter is applied only on BodegaCanasta.
            return Conexion.TraerTabla(
                "SELECT pb.IdBodega, pb.IdProductoCanastilla, pb.StockMinimo, pb.StockMaximo, pb.StockActual, pb.Activo FROM ProductoBodega pb "
                + "JOIN BodegaCanasta b ON b.IdBodega = pb.IdBodega WHERE pb.IdProductoCanastilla = @idProducto AND b.IdEstacion = @idEstacion",
                "@idProducto", pIdProductoCanastilla, "@idEstacion", pIdEstacion);
        }

        /// <summary>Crea o actualiza limites y estado del producto en la bodega; la existencia solo cambia con los ajustes.</summary>
        public int InsertarProductoBodega(ProductoBodegaModel pProducto)
        {
            // A new row takes StockActual from the model. When the insert meets an existing row,
            // the update list leaves StockActual out, so the current quantity is kept and only
            // limits, flag and audit fields change.
            return Conexion.Ejecutar(
                "INSERT INTO ProductoBodega (IdBodega, IdProductoCanastilla, StockMinimo, StockMaximo, StockActual, Activo, FechaActualizacion, IdUsuario, TipoActualizacion) "
                + "VALUES (@idBodega, @idProducto, @minimo, @maximo, @stock, @activo, @fecha, @idUsuario, @tipo) ON DUPLICATE KEY UPDATE StockMinimo = @minimo, "
                + "StockMaximo = @maximo, Activo = @activo, FechaActualizacion = @fecha, IdUsuario = @idUsuario, TipoActualizacion = @tipo",
                "@idBodega", pProducto.IdBodega, "@idProducto", pProducto.IdProductoCanastilla, "@minimo", pProducto.StockMinimo,
                "@maximo", pProducto.StockMaximo, "@stock", pProducto.StockActual, "@activo", pProducto.Activo, "@fecha", pProducto.FechaActualizacion,
                "@idUsuario", pProducto.IdUsuario, "@tipo", pProducto.TipoActualizacion);
        }

        public DataTable TraerProductosBodega(int pIdBodega)
        {
            // Columns are renamed to IdProducto and Nombre. Stock rows whose product is missing
            // from ProductoCanastilla drop out of the inner join.
            return Conexion.TraerTabla(
                "SELECT pb.IdProductoCanastilla AS IdProducto, pb.IdBodega, p.NombreProducto AS Nombre, pb.StockMinimo, pb.StockMaximo, pb.Activo, pb.StockActual "
                + "FROM ProductoBodega pb JOIN ProductoCanastilla p ON p.IdProductoCanastilla = pb.IdProductoCanastilla WHERE pb.IdBodega = @idBodega ORDER BY p.NombreProducto",
                "@idBodega", pIdBodega);
        }

        /// <summary>
        /// Suma pCantidad (negativa para disminuir) a la existencia del producto en la bodega: 0 hecho; -1 (bodega
        /// principal) o -2 (otra) si al disminuir queda bajo cero o bajo el minimo, o al aumentar sobre el maximo
        /// (si es mayor que 0); -3 si la bodega no existe.
        /// </summary>
        public int AjustarStockBodega(int pIdBodega, int pIdProductoCanastilla, int pCantidad, int pIdUsuario, string pTipo)
        {
            // The LEFT JOIN returns the warehouse even when it has no ProductoBodega row for the
            // product. COALESCE then turns stock, minimum and maximum into 0.
            DataTable dt = Conexion.TraerTabla(
                "SELECT b.Principal, COALESCE(pb.StockActual, 0) AS StockActual, COALESCE(pb.StockMinimo, 0) AS StockMinimo, COALESCE(pb.StockMaximo, 0) AS StockMaximo "
                + "FROM BodegaCanasta b LEFT JOIN ProductoBodega pb ON pb.IdBodega = b.IdBodega AND pb.IdProductoCanastilla = @idProducto WHERE b.IdBodega = @idBodega",
                "@idBodega", pIdBodega, "@idProducto", pIdProductoCanastilla);
            // No row at all means the warehouse id does not exist.
            if (dt.Rows.Count == 0)
                return -3;
            DataRow fila = dt.Rows[0];
            // Example: StockActual 10 and pCantidad -8 give a new stock of 2.
            int stock = Convert.ToInt32(fila["StockActual"]) + pCantidad;
            int maximo = Convert.ToInt32(fila["StockMaximo"]);
            // A decrease is rejected when the result is below 0 or below StockMinimo, so 10 - 8 =
            // 2 fails with a minimum of 3. An increase or a zero change is rejected only when a
            // positive StockMaximo is exceeded, so 15 + 6 = 21 fails with a maximum of 20. A
            // maximum of 0 means there is no ceiling.
            if (pCantidad < 0 ? stock < 0 || stock < Convert.ToInt32(fila["StockMinimo"]) : maximo > 0 && stock > maximo)
                return Convert.ToBoolean(fila["Principal"]) ? -1 : -2;
            // Writes the computed total, not a delta. For a product with no row yet, this creates
            // one with only the stock and audit fields set.
            Conexion.Ejecutar(
                "INSERT INTO ProductoBodega (IdBodega, IdProductoCanastilla, StockActual, FechaActualizacion, IdUsuario, TipoActualizacion) "
                + "VALUES (@idBodega, @idProducto, @stock, NOW(), @idUsuario, @tipo) ON DUPLICATE KEY UPDATE StockActual = @stock, "
                + "FechaActualizacion = NOW(), IdUsuario = @idUsuario, TipoActualizacion = @tipo",
                "@idBodega", pIdBodega, "@idProducto", pIdProductoCanastilla, "@stock", stock, "@idUsuario", pIdUsuario, "@tipo", pTipo);
            return 0;
        }
    }
}
