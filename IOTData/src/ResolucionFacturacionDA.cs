/*
 * Reads and writes a station's billing resolutions and the invoices that fall inside each
 * resolution's number range, with all SQL passed to Conexion as parameter name and value pairs.
 * NumeroDocumento must be unique within a station: insert and update both call
 * ExisteNumeroDocumento first and return -1 before writing anything. Invoices have no table of
 * their own. An invoice is a Venta of the resolution's station whose IdVentaLocal lies between
 * RangoInicial and RangoFinal, and TraerFacturas, AnularFactura and InsertarNotaDebito all rebuild
 * that join. A FacturaAnulada row keyed by resolution and invoice number blocks a second annulment
 * and any further debit note.
 */
using System;
using System.Data;
using Entidades;

namespace IOTData
{
    /// <summary>
    /// Resoluciones de facturacion (DIAN) de la estacion (tabla ResolucionFacturacion).
    /// </summary>
    public class ResolucionFacturacionDA
    {
        public DataTable TraerResolucionesFacturacion(int pIdEstacion)
        {
            // Both resolution reads select the same fourteen columns, so a caller can map a row
            // from either one the same way; here the newest FechaInicio comes first.
            string sql = "SELECT IdResolucionFacturacion, IdEstacion, NumeroDocumento, Prefijo, FechaInicio, FechaFin, RangoInicial, RangoFinal, "
                + "Activa, DiasAlerta, FacturasAlerta, ClaveTecnica, TipoResolucion, TipoFactura "
                + "FROM ResolucionFacturacion WHERE IdEstacion = @idEstacion ORDER BY FechaInicio DESC";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        public DataTable TraerResolucionFacturacion(int pIdResolucionFacturacion)
        {
            // Filters only by resolution id, not by station, so any station's resolution can be
            // read by id.
            string sql = "SELECT IdResolucionFacturacion, IdEstacion, NumeroDocumento, Prefijo, FechaInicio, FechaFin, RangoInicial, RangoFinal, "
                + "Activa, DiasAlerta, FacturasAlerta, ClaveTecnica, TipoResolucion, TipoFactura "
                + "FROM ResolucionFacturacion WHERE IdResolucionFacturacion = @id";
            return Conexion.TraerTabla(sql, "@id", pIdResolucionFacturacion);
        }

        /// <summary>True si otra resolucion de la estacion ya tiene ese numero de documento.</summary>
        private bool ExisteNumeroDocumento(ResolucionFacturacion pResolucion, int pIdExcluida)
        {
            // Insert passes 0 and update passes the row's own id, so a resolution never counts as
            // a duplicate of itself. Example: station 5 holds resolution 12 with number A1.
            // Updating 12 with A1 counts 0 rows and gives false, while inserting A1 counts
            // resolution 12 and gives true.
            return Convert.ToInt32(Conexion.Escalar(
                "SELECT COUNT(*) FROM ResolucionFacturacion WHERE IdEstacion = @idEstacion AND NumeroDocumento = @numero AND IdResolucionFacturacion <> @id",
                "@idEstacion", pResolucion.IdEstacion, "@numero", pResolucion.NumeroDocumento, "@id", pIdExcluida)) > 0;
        }

        /// <summary>Devuelve el id nuevo, -1 si el numero de documento ya existe en la estacion.</summary>
        public int InsertarResolucionFacturacion(ResolucionFacturacion pResolucion, int pIdUsuario)
        {
            // The -1 is returned before any write, so callers must check for it rather than treat
            // it as a new id.
            if (ExisteNumeroDocumento(pResolucion, 0))
                return -1;
            // The INSERT and LAST_INSERT_ID run in one command, so the new id comes back from this
            // same call; IdUsuario comes from the caller, not from pResolucion.
            return Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO ResolucionFacturacion (IdEstacion, NumeroDocumento, Prefijo, FechaInicio, FechaFin, RangoInicial, RangoFinal, Activa, "
                + "DiasAlerta, FacturasAlerta, ClaveTecnica, TipoResolucion, TipoFactura, IdUsuario) VALUES (@idEstacion, @numero, @prefijo, @inicio, "
                + "@fin, @rangoInicial, @rangoFinal, @activa, @diasAlerta, @facturasAlerta, @clave, @tipoResolucion, @tipoFactura, @idUsuario); "
                + "SELECT LAST_INSERT_ID();",
                "@idEstacion", pResolucion.IdEstacion, "@numero", pResolucion.NumeroDocumento, "@prefijo", pResolucion.Prefijo,
                "@inicio", pResolucion.FechaInicio, "@fin", pResolucion.FechaFin, "@rangoInicial", pResolucion.RangoInicial,
                "@rangoFinal", pResolucion.RangoFinal, "@activa", pResolucion.Activa, "@diasAlerta", pResolucion.DiasAlerta,
                "@facturasAlerta", pResolucion.FacturasAlerta, "@clave", pResolucion.ClaveTecnica, "@tipoResolucion", pResolucion.TipoResolucion,
                "@tipoFactura", pResolucion.TipoFactura, "@idUsuario", pIdUsuario));
        }

        /// <summary>
        /// Devuelve el id, -1 si el numero de documento ya existe en otra resolucion de la estacion, 0 si no
        /// existe. pConClave: la clave tecnica se toma de pResolucion (NULL para POS); si no, la de pResolucion
        /// reemplaza la guardada y sin ella se conserva.
        /// </summary>
        public int ActualizarResolucionFacturacion(ResolucionFacturacion pResolucion, bool pConClave)
        {
            if (ExisteNumeroDocumento(pResolucion, pResolucion.IdResolucionFacturacion))
                return -1;
            // With @conClave true the column takes @clave as given, NULL included; with false,
            // IFNULL keeps the stored key when @clave is NULL and replaces it otherwise.
            // IdEstacion is matched in WHERE and absent from SET, so the station of a resolution
            // never changes here.
            int filas = Conexion.Ejecutar(
                "UPDATE ResolucionFacturacion SET NumeroDocumento = @numero, Prefijo = @prefijo, FechaInicio = @inicio, FechaFin = @fin, "
                + "RangoInicial = @rangoInicial, RangoFinal = @rangoFinal, Activa = @activa, DiasAlerta = @diasAlerta, FacturasAlerta = @facturasAlerta, "
                + "ClaveTecnica = IF(@conClave, @clave, IFNULL(@clave, ClaveTecnica)), TipoResolucion = @tipoResolucion, TipoFactura = @tipoFactura "
                + "WHERE IdResolucionFacturacion = @id AND IdEstacion = @idEstacion",
                "@numero", pResolucion.NumeroDocumento, "@prefijo", pResolucion.Prefijo, "@inicio", pResolucion.FechaInicio,
                "@fin", pResolucion.FechaFin, "@rangoInicial", pResolucion.RangoInicial, "@rangoFinal", pResolucion.RangoFinal,
                "@activa", pResolucion.Activa, "@diasAlerta", pResolucion.DiasAlerta, "@facturasAlerta", pResolucion.FacturasAlerta,
                "@conClave", pConClave, "@clave", pResolucion.ClaveTecnica, "@tipoResolucion", pResolucion.TipoResolucion,
                "@tipoFactura", pResolucion.TipoFactura, "@id", pResolucion.IdResolucionFacturacion, "@idEstacion", pResolucion.IdEstacion);
            // When no row matches both the id and the station, filas is 0 and so is the result.
            return filas > 0 ? pResolucion.IdResolucionFacturacion : 0;
        }

        // ------------------------------------------------------------------ facturas
        // Factura = venta de combustible de la estacion de la resolucion con recibo (IdVentaLocal) en su rango.

        /// <summary>Facturas de la resolucion, la mas reciente primero; pFactura -1 = todas.</summary>
        public DataTable TraerFacturas(int pIdResolucion, int pFactura)
        {
            // Anulada is true when the LEFT JOIN finds a FacturaAnulada row, and COALESCE turns a
            // missing plate or reason into an empty string. @factura = -1 disables the number
            // filter. Example: with range 1000 to 1999, pFactura 1500 returns that sale only if it
            // exists at the station, and 2500 returns no rows.
            return Conexion.TraerTabla(
                "SELECT r.IdResolucionFacturacion AS IdResolucion, v.IdVentaLocal AS Factura, v.IdVenta, v.FechaFinal AS Fecha, "
                + "COALESCE(v.Placa, '') AS Placa, v.DineroNeto AS Valor, fa.IdFacturaAnulada IS NOT NULL AS Anulada, COALESCE(fa.Motivo, '') AS Motivo "
                + "FROM ResolucionFacturacion r JOIN Venta v ON v.IdEstacion = r.IdEstacion AND v.IdVentaLocal BETWEEN r.RangoInicial AND r.RangoFinal "
                + "LEFT JOIN FacturaAnulada fa ON fa.IdResolucionFacturacion = r.IdResolucionFacturacion AND fa.Factura = v.IdVentaLocal "
                + "WHERE r.IdResolucionFacturacion = @id AND (@factura = -1 OR v.IdVentaLocal = @factura) ORDER BY v.IdVentaLocal DESC",
                "@id", pIdResolucion, "@factura", pFactura);
        }

        /// <summary>Anula la factura (si existe y no esta anulada); true si la anulo.</summary>
        public bool AnularFactura(int pIdResolucion, int pFactura, string pMotivo, int pIdUsuario)
        {
            // INSERT with SELECT produces a row only when the resolution exists, the number lies
            // in its range, the station has a sale with that local id and no annulment exists yet;
            // otherwise nothing is inserted and the result is false. IdVenta is copied from the
            // matching sale.
            return Conexion.Ejecutar(
                "INSERT INTO FacturaAnulada (IdResolucionFacturacion, Factura, IdVenta, Motivo, IdUsuario) "
                + "SELECT r.IdResolucionFacturacion, v.IdVentaLocal, v.IdVenta, @motivo, @idUsuario "
                + "FROM ResolucionFacturacion r JOIN Venta v ON v.IdEstacion = r.IdEstacion AND v.IdVentaLocal = @factura "
                + "WHERE r.IdResolucionFacturacion = @id AND @factura BETWEEN r.RangoInicial AND r.RangoFinal "
                + "AND NOT EXISTS (SELECT 1 FROM FacturaAnulada fa WHERE fa.IdResolucionFacturacion = @id AND fa.Factura = @factura)",
                "@id", pIdResolucion, "@factura", pFactura, "@motivo", pMotivo, "@idUsuario", pIdUsuario) > 0;
        }

        /// <summary>Guarda una nota debito sobre la factura si existe y no esta anulada; true si la guardo.</summary>
        public bool InsertarNotaDebito(int pIdResolucion, int pFactura, decimal pMonto, string pTipoNota, int pIdUsuario)
        {
            // Uses the same conditions as the annulment. Only FacturaAnulada is checked, so an
            // annulled invoice takes no note, while one invoice can take several debit notes.
            return Conexion.Ejecutar(
                "INSERT INTO NotaDebito (IdResolucionFacturacion, Factura, IdVenta, Monto, TipoNota, IdUsuario) "
                + "SELECT r.IdResolucionFacturacion, v.IdVentaLocal, v.IdVenta, @monto, @tipoNota, @idUsuario "
                + "FROM ResolucionFacturacion r JOIN Venta v ON v.IdEstacion = r.IdEstacion AND v.IdVentaLocal = @factura "
                + "WHERE r.IdResolucionFacturacion = @id AND @factura BETWEEN r.RangoInicial AND r.RangoFinal "
                + "AND NOT EXISTS (SELECT 1 FROM FacturaAnulada fa WHERE fa.IdResolucionFacturacion = @id AND fa.Factura = @factura)",
                "@id", pIdResolucion, "@factura", pFactura, "@monto", pMonto, "@tipoNota", pTipoNota, "@idUsuario", pIdUsuario) > 0;
        }
    }
}
