/*
 * Stores and lists scheduled fuel price changes for a station, product family and price level.
 * Inserting returns the new row's id, and the listing shows the newest schedules first with the
 * family name, the level name and the Aplicado flag.
 */
using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Cambios de precio programados (tabla PrecioProductoProgramado). Los aplica
    /// EstacionDA.actualizarPreciosProductoProgramados cuando llega la fecha (hora Colombia).
    /// </summary>
    public class PrecioProductoProgramadoDA
    {
        /// <summary>Id del precio programado nuevo.</summary>
        public int InsertarPrecioProductoProgramado(int pIdEstacion, string pIdFamiliaProducto, int pIdNivelPrecio, decimal pPrecio,
            DateTime pFechaProgramacion, int pIdUsuario)
        {
            // The SELECT LAST_INSERT_ID() runs in the same batch as the INSERT, so the single
            // value that comes back is the id of the row just written.
            string sql = "INSERT INTO PrecioProductoProgramado (IdEstacion, IdFamiliaProducto, IdNivelPrecio, Precio, FechaProgramacion, IdUsuario) "
                + "VALUES (@idEstacion, @idFamilia, @idNivel, @precio, @fecha, @idUsuario); SELECT LAST_INSERT_ID();";
            // LAST_INSERT_ID yields a BIGINT, so Convert.ToInt32 narrows it and throws
            // OverflowException if the id is above int.MaxValue.
            return Convert.ToInt32(Conexion.Escalar(sql, "@idEstacion", pIdEstacion, "@idFamilia", pIdFamiliaProducto, "@idNivel", pIdNivelPrecio,
                "@precio", pPrecio, "@fecha", pFechaProgramacion, "@idUsuario", pIdUsuario));
        }

        /// <summary>Programaciones de la estacion, la mas reciente primero.</summary>
        public DataTable TraerPreciosProductoProgramados(int pIdEstacion)
        {
            // The LEFT JOINs keep a schedule whose family or level row is missing, and its name
            // comes back null. IFNULL turns a missing user into 0. Schedules with the same date
            // are ordered by the higher id first.
            string sql = "SELECT p.IdPrecioProgramado, p.IdEstacion, p.IdFamiliaProducto, f.FamiliaProducto, p.IdNivelPrecio, n.NivelPrecio, "
                + "IFNULL(p.IdUsuario, 0) AS IdUsuario, p.Precio, p.FechaProgramacion, p.Aplicado FROM PrecioProductoProgramado p "
                + "LEFT JOIN FamiliaProducto f ON f.IdFamiliaProducto = p.IdFamiliaProducto LEFT JOIN NivelPrecio n ON n.IdNivelPrecio = p.IdNivelPrecio "
                + "WHERE p.IdEstacion = @idEstacion ORDER BY p.FechaProgramacion DESC, p.IdPrecioProgramado DESC";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }
    }
}
