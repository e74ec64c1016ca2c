using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Paquetes enviados a las tarjetas de los dispensadores (tabla LogPaquete de 13_islero_soporte.sql).
    /// </summary>
    public class LogDA
    {
        public DataTable TraerLogPaquetes(DateTime pDesde, DateTime pHasta)
        {
            string sql = "SELECT IdLogPaquete, Fecha, IdEstacion, IdDispensador, TipoMensaje, Paquete FROM LogPaquete "
                + "WHERE Fecha BETWEEN @desde AND @hasta ORDER BY Fecha, IdLogPaquete";
            return Conexion.TraerTabla(sql, "@desde", pDesde, "@hasta", pHasta);
        }

        /// <summary>Registra el paquete para el dispensador (estacion del dispensador); 0 si el dispensador no existe.</summary>
        public int InsertarLogPaquete(string pIdDispensador, string pTipoMensaje, string pPaquete)
        {
            string sql = "INSERT INTO LogPaquete (Fecha, IdEstacion, IdDispensador, TipoMensaje, Paquete) "
                + "SELECT NOW(), d.IdEstacion, d.IdDispensador, @tipo, @paquete FROM Dispensador d WHERE d.IdDispensador = @idDispensador";
            return Conexion.Ejecutar(sql, "@idDispensador", pIdDispensador, "@tipo", pTipoMensaje, "@paquete", pPaquete);
        }
    }
}
