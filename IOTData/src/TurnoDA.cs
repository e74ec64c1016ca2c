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

        /// <summary>Turnos sin cerrar del islero, con el numero de su isla.</summary>
        public DataTable traerTurnosAbiertos(int pIdIslero)
        {
            string sql = "SELECT t.IdTurno, t.IdTurnoLocal, t.IdIslero, IFNULL(i.NumeroIslaLocal, 0) AS NumeroIslaLocal, t.FechaApertura "
                + "FROM Turno t LEFT JOIN Isla i ON i.IdIsla = t.IdIsla WHERE t.IdIslero = @idIslero AND t.FechaCierre IS NULL ORDER BY t.FechaApertura";
            return Conexion.TraerTabla(sql, "@idIslero", pIdIslero);
        }

        /// <summary>
        /// Abre el turno del islero en la isla (IdTurnoLocal: el siguiente de la estacion). 1 abierto, 0 si la
        /// isla ya tiene un turno abierto.
        /// </summary>
        public int abrirTurno(int pIdIslero, int pIdIsla)
        {
            string sql = "INSERT INTO Turno (IdEstacion, IdTurnoLocal, IdIsla, IdIslero, FechaApertura) "
                + "SELECT i.IdEstacion, (SELECT COALESCE(MAX(t.IdTurnoLocal), 0) + 1 FROM Turno t WHERE t.IdEstacion = i.IdEstacion), i.IdIsla, @idIslero, NOW() "
                + "FROM Isla i WHERE i.IdIsla = @idIsla AND NOT EXISTS (SELECT 1 FROM Turno t WHERE t.IdIsla = i.IdIsla AND t.FechaCierre IS NULL)";
            return Conexion.Ejecutar(sql, "@idIslero", pIdIslero, "@idIsla", pIdIsla);
        }

        public int cerrarTurno(int pIdTurno)
        {
            return Conexion.Ejecutar("UPDATE Turno SET FechaCierre = NOW() WHERE IdTurno = @idTurno AND FechaCierre IS NULL", "@idTurno", pIdTurno);
        }

        /// <summary>Dispensadores activos de las islas donde el islero tiene turno abierto.</summary>
        public DataTable traerDispensadoresTurno(int pIdIslero)
        {
            string sql = "SELECT d.IdDispensador, d.NumeroDispensadorLocal FROM Dispensador d JOIN Turno t ON t.IdIsla = d.IdIsla "
                + "WHERE t.IdIslero = @idIslero AND t.FechaCierre IS NULL AND d.Activo = 1 ORDER BY d.NumeroDispensadorLocal";
            return Conexion.TraerTabla(sql, "@idIslero", pIdIslero);
        }
    }
}
