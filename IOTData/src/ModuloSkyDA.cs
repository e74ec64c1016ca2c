/*
 * Reads the SKY module catalog and the per-station module settings, and inserts or updates the
 * station-module row keyed by station and module id. Both station reads share one column list and
 * join, and the insert checks for an existing pair inside the same SQL statement instead of a
 * separate count.
 */
using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Catalogo de modulos SKY (ModuloSKY) y modulos habilitados por estacion (EstacionModuloSKY).
    /// </summary>
    public class ModuloSkyDA
    {
        /// <summary>
        /// Ends with a space and no WHERE, so callers append their own WHERE and ORDER BY; the
        /// inner join drops station rows whose module is missing from ModuloSKY.
        /// </summary>
        private const string ColumnasModuloEstacion = "SELECT em.IdEstacion, em.IdModuloSKY, m.ModuloSKY, em.ParametrosConfig, em.Precio, em.Activo, "
            + "em.FechaInicioOperacion, em.FechaRenovacionContrato, em.FechaVencimientoLicencia "
            + "FROM EstacionModuloSKY em JOIN ModuloSKY m ON m.IdModuloSKY = em.IdModuloSKY ";

        public DataTable TraerModulosSky()
        {
            // Only active catalog modules, while the station reads below also return rows with
            // em.Activo = 0.
            return Conexion.TraerTabla("SELECT IdModuloSKY, ModuloSKY FROM ModuloSKY WHERE Activo = 1 ORDER BY ModuloSKY");
        }

        public DataTable TraerModulosSkyEstacion(int pIdEstacion)
        {
            return Conexion.TraerTabla(ColumnasModuloEstacion + "WHERE em.IdEstacion = @idEstacion ORDER BY m.ModuloSKY", "@idEstacion", pIdEstacion);
        }

        public DataTable TraerModuloSkyEstacion(int pIdEstacion, string pIdModulo)
        {
            return Conexion.TraerTabla(ColumnasModuloEstacion + "WHERE em.IdEstacion = @idEstacion AND em.IdModuloSKY = @idModulo",
                "@idEstacion", pIdEstacion, "@idModulo", pIdModulo);
        }

        /// <summary>Filas insertadas: 0 si el modulo ya esta en la estacion.</summary>
        public int InsertarModuloSkyEstacion(int pIdEstacion, string pIdModulo, string pParametrosConfig, decimal pPrecio, bool pActivo,
            DateTime pFechaInicioOperacion, DateTime pFechaRenovacionContrato, DateTime pFechaVencimientoLicencia, int pIdUsuario)
        {
            // SELECT ... FROM DUAL WHERE NOT EXISTS yields one row only when the pair is absent,
            // so the insert writes 1 row or 0; @idEstacion and @idModulo appear twice in the SQL
            // but are passed once.
            string sql = "INSERT INTO EstacionModuloSKY (IdEstacion, IdModuloSKY, ParametrosConfig, Precio, Activo, FechaInicioOperacion, "
                + "FechaRenovacionContrato, FechaVencimientoLicencia, FechaModificacion, IdUsuario) "
                + "SELECT @idEstacion, @idModulo, @parametros, @precio, @activo, @inicio, @renovacion, @vencimiento, NOW(), @idUsuario FROM DUAL "
                + "WHERE NOT EXISTS (SELECT 1 FROM EstacionModuloSKY WHERE IdEstacion = @idEstacion AND IdModuloSKY = @idModulo)";
            return Conexion.Ejecutar(sql, "@idEstacion", pIdEstacion, "@idModulo", pIdModulo, "@parametros", pParametrosConfig, "@precio", pPrecio,
                "@activo", pActivo, "@inicio", pFechaInicioOperacion, "@renovacion", pFechaRenovacionContrato, "@vencimiento", pFechaVencimientoLicencia,
                "@idUsuario", pIdUsuario);
        }

        public int ActualizarModuloSkyEstacion(int pIdEstacion, string pIdModulo, string pParametrosConfig, decimal pPrecio, bool pActivo,
            DateTime pFechaInicioOperacion, DateTime pFechaRenovacionContrato, DateTime pFechaVencimientoLicencia)
        {
            // Keyed by station and module; FechaModificacion is set to NOW() but IdUsuario is not
            // among the updated columns. Returns 0 when the pair is not present.
            string sql = "UPDATE EstacionModuloSKY SET ParametrosConfig = @parametros, Precio = @precio, Activo = @activo, FechaInicioOperacion = @inicio, "
                + "FechaRenovacionContrato = @renovacion, FechaVencimientoLicencia = @vencimiento, FechaModificacion = NOW() "
                + "WHERE IdEstacion = @idEstacion AND IdModuloSKY = @idModulo";
            return Conexion.Ejecutar(sql, "@idEstacion", pIdEstacion, "@idModulo", pIdModulo, "@parametros", pParametrosConfig, "@precio", pPrecio,
                "@activo", pActivo, "@inicio", pFechaInicioOperacion, "@renovacion", pFechaRenovacionContrato, "@vencimiento", pFechaVencimientoLicencia);
        }
    }
}
