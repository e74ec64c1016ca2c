using System.Data;

namespace IOTData
{
    /// <summary>
    /// Pagos con datafono Credibanco (PagoRedBancaria con IdRedBancaria CREDB, 03_venta.sql) de la estacion.
    /// </summary>
    public class LogTransaccionCredibancoDA
    {
        /// <summary>
        /// Pagos aprobados, el mas reciente primero, con su estado: ANULADA (pago anulado), PROCESO (venta
        /// marcada para anular en el datafono, PANU) o APROBADA.
        /// </summary>
        public DataTable traerTransacciones(int pIdEstacion)
        {
            string sql = "SELECT r.IdVenta, v.IdVentaLocal, r.Fecha, r.Valor, COALESCE(r.Franquicia, '') AS Franquicia, "
                + "COALESCE(r.UltimosDigitosTarjeta, '') AS UltimosDigitosTarjeta, COALESCE(r.CodigoAutorizacion, '') AS CodigoAutorizacion, "
                + "COALESCE(r.Referencia, '') AS Referencia, "
                + "CASE WHEN r.Anulado = 1 THEN 'ANULADA' WHEN v.IdEstadoTransaccionPago = 'PANU' THEN 'PROCESO' ELSE 'APROBADA' END AS Estado "
                + "FROM PagoRedBancaria r JOIN Venta v ON v.IdVenta = r.IdVenta "
                + "WHERE r.IdEstacion = @idEstacion AND r.IdRedBancaria = 'CREDB' AND r.Aprobado = 1 ORDER BY r.Fecha DESC, r.IdPagoRedBancaria DESC";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }
    }
}
