using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Turnos de los isleros (tabla Turno de 01_estacion.sql).
    /// </summary>
    public class TurnoDA
    {
        public DataTable traerTurnoByFechaAperturaIdIslero(int pIdIslero, DateTime pFechaApertura, int pIdEstacion)
        {
            string sql = "SELECT t.IdTurno, t.IdTurnoLocal, i.Cedula FROM Turno t JOIN Islero i ON i.IdIslero = t.IdIslero "
                + "WHERE t.IdIslero = @idIslero AND t.FechaApertura = @fechaApertura AND t.IdEstacion = @idEstacion ORDER BY t.IdTurno DESC LIMIT 1";
            return Conexion.TraerTabla(sql, "@idIslero", pIdIslero, "@fechaApertura", pFechaApertura, "@idEstacion", pIdEstacion);
        }
    }
}
