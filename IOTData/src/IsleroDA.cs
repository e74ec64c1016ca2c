/*
 * Manages the station's isleros: reads by id or by station, inserts and updates guarded by a
 * per-station cedula check done in code, and authenticates by cedula and key. Insert and update
 * call ContarCedula before writing and return -1 without touching the table when the cedula is
 * taken, so callers must tell -1 apart from an id or a row count.
 */
using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Isleros (vendedores) de la estacion (tabla Islero).
    /// </summary>
    public class IsleroDA
    {
        public DataTable traerIslero(int pIdIslero)
        {
            string sql = "SELECT IdIslero, IdEstacion, Cedula, Nombres, Apellidos, Clave, Direccion, Telefono, Activo, EsAdmin FROM Islero WHERE IdIslero = @idIslero";
            return Conexion.TraerTabla(sql, "@idIslero", pIdIslero);
        }

        /// <summary>Todos los isleros de la estacion, activos o no.</summary>
        public DataTable TraerIsleros(int pIdEstacion)
        {
            string sql = "SELECT IdIslero, IdEstacion, Cedula, Nombres, Apellidos, Clave, Direccion, Telefono, Activo, EsAdmin FROM Islero "
                + "WHERE IdEstacion = @idEstacion ORDER BY Nombres, Apellidos";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        /// <summary>Id del islero nuevo; -1 si la estacion ya tiene un islero con esa cedula.</summary>
        public int InsertarIslero(int pIdEstacion, string pCedula, string pNombres, string pApellidos, string pClave, string pDireccion,
            string pTelefono, bool pActivo, bool pEsAdmin)
        {
            // Excluded id 0: every islero of the station whose id is not 0 counts, so any existing
            // holder of the cedula blocks the insert.
            if (ContarCedula(pIdEstacion, pCedula, 0) > 0)
                return -1;
            // Returns the new IdIslero from SELECT LAST_INSERT_ID(), run in the same command right
            // after the INSERT.
            string sql = "INSERT INTO Islero (IdEstacion, Cedula, Nombres, Apellidos, Clave, Direccion, Telefono, Activo, EsAdmin) "
                + "VALUES (@idEstacion, @cedula, @nombres, @apellidos, @clave, @direccion, @telefono, @activo, @esAdmin); SELECT LAST_INSERT_ID();";
            return Convert.ToInt32(Conexion.Escalar(sql, "@idEstacion", pIdEstacion, "@cedula", pCedula, "@nombres", pNombres, "@apellidos", pApellidos,
                "@clave", pClave, "@direccion", pDireccion, "@telefono", pTelefono, "@activo", pActivo, "@esAdmin", pEsAdmin));
        }

        /// <summary>Filas actualizadas; -1 si otro islero de la estacion ya tiene esa cedula.</summary>
        public int ActualizarIslero(int pIdIslero, int pIdEstacion, string pCedula, string pNombres, string pApellidos, string pClave,
            string pDireccion, string pTelefono, bool pActivo, bool pEsAdmin)
        {
            // The islero's own id is excluded, so saving it with its unchanged cedula is not
            // counted as a duplicate.
            if (ContarCedula(pIdEstacion, pCedula, pIdIslero) > 0)
                return -1;
            // IdEstacion is also in the WHERE, so an id that belongs to another station updates
            // nothing and the method returns 0, not -1.
            string sql = "UPDATE Islero SET Cedula = @cedula, Nombres = @nombres, Apellidos = @apellidos, Clave = @clave, Direccion = @direccion, "
                + "Telefono = @telefono, Activo = @activo, EsAdmin = @esAdmin WHERE IdIslero = @idIslero AND IdEstacion = @idEstacion";
            return Conexion.Ejecutar(sql, "@cedula", pCedula, "@nombres", pNombres, "@apellidos", pApellidos, "@clave", pClave,
                "@direccion", pDireccion, "@telefono", pTelefono, "@activo", pActivo, "@esAdmin", pEsAdmin, "@idIslero", pIdIslero, "@idEstacion", pIdEstacion);
        }

        /// <summary>El islero activo con esa cedula y esa clave (la clave distingue mayusculas).</summary>
        public DataTable AutenticarIslero(string pCedula, string pClave)
        {
            // No station filter: the cedula is matched across all stations and LIMIT 1 keeps at
            // most one row; BINARY makes the Clave comparison byte-wise, hence case-sensitive.
            string sql = "SELECT IdIslero, IdEstacion, Cedula, Nombres, Apellidos, Clave, Direccion, Telefono, Activo, EsAdmin FROM Islero "
                + "WHERE Cedula = @cedula AND BINARY Clave = @clave AND Activo = 1 LIMIT 1";
            return Conexion.TraerTabla(sql, "@cedula", pCedula, "@clave", pClave);
        }

        private int ContarCedula(int pIdEstacion, string pCedula, int pIdIsleroExcluido)
        {
            string sql = "SELECT COUNT(*) FROM Islero WHERE IdEstacion = @idEstacion AND Cedula = @cedula AND IdIslero <> @idIslero";
            // Scoped by station: the same cedula in another station does not count.
            return Convert.ToInt32(Conexion.Escalar(sql, "@idEstacion", pIdEstacion, "@cedula", pCedula, "@idIslero", pIdIsleroExcluido));
        }
    }
}
