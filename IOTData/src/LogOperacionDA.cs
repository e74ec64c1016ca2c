/*
 * Writes one row per exchange with an outside service, holding request and response text with
 * their times, operation and system type, station and an optional sale.
 */
using System;

namespace IOTData
{
    /// <summary>
    /// Log de los intercambios con servicios externos (tabla LogOperacionWeb).
    /// </summary>
    public class LogOperacionDA
    {
        public bool insertarOperacionWeb(DateTime pFechaPeticion, DateTime pFechaRespuesta, string pPeticion, string pRespuesta, string pIdTipoOperacion, string pIdTipoSistema, int pIdEstacion, int pIdVenta)
        {
            string sql = "INSERT INTO LogOperacionWeb (FechaPeticion, FechaRespuesta, Peticion, Respuesta, IdTipoOperacion, IdTipoSistema, IdEstacion, IdVenta) "
                + "VALUES (@fechaPeticion, @fechaRespuesta, @peticion, @respuesta, @idTipoOperacion, @idTipoSistema, @idEstacion, @idVenta)";
            // A sale id of 0 or less is passed as null instead of the number; the result is true
            // when Ejecutar reports at least one affected row.
            return Conexion.Ejecutar(sql,
                "@fechaPeticion", pFechaPeticion,
                "@fechaRespuesta", pFechaRespuesta,
                "@peticion", pPeticion,
                "@respuesta", pRespuesta,
                "@idTipoOperacion", pIdTipoOperacion,
                "@idTipoSistema", pIdTipoSistema,
                "@idEstacion", pIdEstacion,
                "@idVenta", pIdVenta > 0 ? (object)pIdVenta : null) > 0;
        }
    }
}
