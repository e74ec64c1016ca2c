using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Consultas web de las autorizaciones de venta a credito (tabla AutorizacionOnLine, 02_credito.sql).
    /// </summary>
    public class AutorizacionOnlineDA
    {
        /// <summary>Autorizaciones rechazadas (RECH) de la estacion entre las dos fechas, la mas reciente primero.</summary>
        public DataTable TraerAutorizacionesOnlineRechazadas(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal)
        {
            string sql = "SELECT IdAutorizacionOnLine, FechaAutorizacion, COALESCE(IdTipoSistema, '') AS IdTipoSistema, "
                + "COALESCE(IdentificadorWeb, '') AS IdentificadorWeb, COALESCE(Placa, '') AS Placa, COALESCE(Nombre, '') AS Nombre, "
                + "COALESCE(Mensaje, '') AS Mensaje FROM AutorizacionOnLine WHERE IdEstacion = @idEstacion AND IdEstadoAutorizacion = 'RECH' "
                + "AND FechaAutorizacion BETWEEN @inicio AND @fin ORDER BY FechaAutorizacion DESC, IdAutorizacionOnLine DESC";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion, "@inicio", pFechaInicial, "@fin", pFechaFinal);
        }
    }
}
