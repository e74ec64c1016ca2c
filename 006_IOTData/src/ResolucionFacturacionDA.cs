using System.Data;

namespace IOTData
{
    /// <summary>
    /// Resoluciones de facturacion (DIAN) de la estacion (tabla ResolucionFacturacion).
    /// </summary>
    public class ResolucionFacturacionDA
    {
        public DataTable TraerResolucionesFacturacion(int pIdEstacion)
        {
            string sql = "SELECT IdResolucionFacturacion, IdEstacion, NumeroDocumento, Prefijo, FechaInicio, FechaFin, RangoInicial, RangoFinal, "
                + "Activa, DiasAlerta, FacturasAlerta, ClaveTecnica, TipoResolucion, TipoFactura "
                + "FROM ResolucionFacturacion WHERE IdEstacion = @idEstacion ORDER BY FechaInicio DESC";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }
    }
}
