/*
 * Reads and writes tank rows and their related data (price levels, level readings, movements,
 * movement types and the gauge table) by passing SQL text and alternating parameter name/value
 * pairs to Conexion. Inserts that need the new key add SELECT LAST_INSERT_ID() to the same batch
 * and read it through Conexion.Escalar, while the other methods use TraerTabla or Ejecutar.
 * Neither the insert nor the update checks the local tank number; ContarNumeroTanque is the
 * separate query for that.
 */
using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Tanques de la estacion (tabla Tanque). El numero local del tanque no se repite en la estacion.
    /// </summary>
    public class TanqueDA
    {
        public DataTable TraerTanque(int pIdTanque)
        {
            string sql = "SELECT IdTanque, IdEstacion, NumeroTanqueLocal, IdProducto, VolumenTanque, AlturaTanque, Activo FROM Tanque WHERE IdTanque = @idTanque";
            return Conexion.TraerTabla(sql, "@idTanque", pIdTanque);
        }

        /// <summary>Otros tanques de la estacion con ese numero (pIdTanque se excluye; 0 = ninguno).</summary>
        public int ContarNumeroTanque(int pIdEstacion, int pNumeroLocal, int pIdTanque)
        {
            // IdTanque <> @idTanque leaves the tank being edited out of the count, so renumbering
            // tank 7 to its own current number gives 0. An insert passes 0, so every tank of the
            // station counts.
            string sql = "SELECT COUNT(*) FROM Tanque WHERE IdEstacion = @idEstacion AND NumeroTanqueLocal = @numero AND IdTanque <> @idTanque";
            return Convert.ToInt32(Conexion.Escalar(sql, "@idEstacion", pIdEstacion, "@numero", pNumeroLocal, "@idTanque", pIdTanque));
        }

        /// <summary>Id del tanque nuevo.</summary>
        public int InsertarTanque(int pIdEstacion, int pNumeroLocal, int pIdProducto, double pVolumen, double pAltura, bool pActivo, int pNumeroVeederRoot = 0)
        {
            // LAST_INSERT_ID() is read in the same batch right after the INSERT, so the id
            // returned is this row's. NumeroTanqueVeederRoot is stored as given, or 0 when the
            // argument is omitted.
            string sql = "INSERT INTO Tanque (IdEstacion, NumeroTanqueLocal, IdProducto, VolumenTanque, AlturaTanque, Activo, NumeroTanqueVeederRoot) "
                + "VALUES (@idEstacion, @numero, @idProducto, @volumen, @altura, @activo, @numeroVR); SELECT LAST_INSERT_ID();";
            return Convert.ToInt32(Conexion.Escalar(sql, "@idEstacion", pIdEstacion, "@numero", pNumeroLocal, "@idProducto", pIdProducto,
                "@volumen", pVolumen, "@altura", pAltura, "@activo", pActivo, "@numeroVR", pNumeroVeederRoot));
        }

        public int ActualizarTanque(int pIdTanque, int pNumeroLocal, int pIdProducto, double pVolumen, double pAltura, bool pActivo)
        {
            // The station and NumeroTanqueVeederRoot are left untouched, and the local number is
            // written without a duplicate check.
            string sql = "UPDATE Tanque SET NumeroTanqueLocal = @numero, IdProducto = @idProducto, VolumenTanque = @volumen, AlturaTanque = @altura, "
                + "Activo = @activo WHERE IdTanque = @idTanque";
            return Conexion.Ejecutar(sql, "@idTanque", pIdTanque, "@numero", pNumeroLocal, "@idProducto", pIdProducto, "@volumen", pVolumen,
                "@altura", pAltura, "@activo", pActivo);
        }

        public int cambiarEstadoTanque(int pIdTanque, bool pActivo)
        {
            // Changes only the Activo flag and leaves the rest of the tank row as it is.
            return Conexion.Ejecutar("UPDATE Tanque SET Activo = @activo WHERE IdTanque = @idTanque", "@idTanque", pIdTanque, "@activo", pActivo);
        }

        /// <summary>Niveles con precio en la estacion del tanque para la familia de su producto.</summary>
        public DataTable traerNivelesPrecio(int pIdTanque)
        {
            // The tank reaches prices only through its station and its product's family. A level
            // with no PrecioProducto row for that pair is left out, and an unknown tank yields an
            // empty table.
            string sql = "SELECT n.IdNivelPrecio, n.NivelPrecio, pp.Precio FROM Tanque t JOIN Producto pr ON pr.IdProducto = t.IdProducto "
                + "JOIN PrecioProducto pp ON pp.IdEstacion = t.IdEstacion AND pp.IdFamiliaProducto = pr.IdFamiliaProducto "
                + "JOIN NivelPrecio n ON n.IdNivelPrecio = pp.IdNivelPrecio WHERE t.IdTanque = @idTanque ORDER BY n.NivelPrecio";
            return Conexion.TraerTabla(sql, "@idTanque", pIdTanque);
        }

        /// <summary>Ultimas 100 medidas del tanque, la mas reciente primero.</summary>
        public DataTable TraerUltimasAlturasTanque(int pIdTanque)
        {
            // IdAlturaTanque DESC breaks ties between readings with the same FechaMedicion, so
            // which rows fall inside the 100 is fixed.
            string sql = "SELECT IdAlturaTanque, FechaMedicion, Altura, AlturaAgua, TipoUsuario FROM AlturaTanque WHERE IdTanque = @idTanque "
                + "ORDER BY FechaMedicion DESC, IdAlturaTanque DESC LIMIT 100";
            return Conexion.TraerTabla(sql, "@idTanque", pIdTanque);
        }

        /// <summary>Ultimos 100 movimientos del tanque, el mas reciente primero.</summary>
        public DataTable TraerUltimosMovimientosTanque(int pIdTanque)
        {
            // The LEFT JOIN keeps movements whose type has no row in TipoMovimientoTanque; for
            // those, the TipoMovimientoTanque column comes back null.
            string sql = "SELECT m.IdMovimientoTanque, m.IdEstacion, m.IdTanque, m.IdTipoMovimientoTanque, t.TipoMovimientoTanque, m.IdUsuario, m.TipoUsuario, "
                + "m.Volumen, m.Comentario, m.FechaMovimiento FROM MovimientoTanque m "
                + "LEFT JOIN TipoMovimientoTanque t ON t.IdTipoMovimientoTanque = m.IdTipoMovimientoTanque WHERE m.IdTanque = @idTanque "
                + "ORDER BY m.FechaMovimiento DESC, m.IdMovimientoTanque DESC LIMIT 100";
            return Conexion.TraerTabla(sql, "@idTanque", pIdTanque);
        }

        /// <summary>Id del movimiento nuevo.</summary>
        public int InsertarMovimientoTanque(int pIdEstacion, int pIdTanque, int pIdTipoMovimientoTanque, int pIdUsuario, string pTipoUsuario,
            decimal pVolumen, string pComentario, DateTime pFechaMovimiento)
        {
            // FechaMovimiento comes from the caller rather than from NOW(), and Volumen is passed
            // as a decimal. The new id is read back the same way as in InsertarTanque.
            string sql = "INSERT INTO MovimientoTanque (IdEstacion, IdTanque, IdTipoMovimientoTanque, IdUsuario, TipoUsuario, Volumen, Comentario, FechaMovimiento) "
                + "VALUES (@idEstacion, @idTanque, @idTipo, @idUsuario, @tipoUsuario, @volumen, @comentario, @fecha); SELECT LAST_INSERT_ID();";
            return Convert.ToInt32(Conexion.Escalar(sql, "@idEstacion", pIdEstacion, "@idTanque", pIdTanque, "@idTipo", pIdTipoMovimientoTanque,
                "@idUsuario", pIdUsuario, "@tipoUsuario", pTipoUsuario, "@volumen", pVolumen, "@comentario", pComentario, "@fecha", pFechaMovimiento));
        }

        public DataTable TraerTiposMovimientoTanqueVisibles()
        {
            // Only types flagged Visible = 1 are listed, and no order is set.
            return Conexion.TraerTabla("SELECT IdTipoMovimientoTanque, TipoMovimientoTanque FROM TipoMovimientoTanque WHERE Visible = 1");
        }

        /// <summary>
        /// Reemplaza la tabla de aforo del tanque por las filas dadas (Altura, Volumen, FechaIngreso), en una sola sentencia.
        /// Devuelve las filas borradas mas las insertadas.
        /// </summary>
        public int InsertarAforoTanque(int pIdTanque, DataTable pTabla)
        {
            // The DELETE comes first in the same batch as the INSERT, so the tank's existing rows
            // are gone before the new ones are added.
            System.Text.StringBuilder sql = new System.Text.StringBuilder("DELETE FROM TablaAforo WHERE IdTanque = @idTanque; "
                + "INSERT INTO TablaAforo (IdTanque, Altura, Volumen, FechaIngreso) VALUES ");
            // Parameters are kept as alternating name/value entries. @idTanque is added once and
            // is reused by the DELETE and by every row tuple.
            System.Collections.Generic.List<object> parametros = new System.Collections.Generic.List<object> { "@idTanque", pIdTanque };
            for (int i = 0; i < pTabla.Rows.Count; i++)
            {
                // Each row gets its own numbered placeholders, and the comma goes only before rows
                // after the first. For two rows the text ends in (@idTanque, @a0, @v0, @f0),
                // (@idTanque, @a1, @v1, @f1).
                sql.Append(i > 0 ? ", " : "").Append("(@idTanque, @a" + i + ", @v" + i + ", @f" + i + ")");
                // Values are read from the Altura, Volumen and FechaIngreso columns by name, so
                // the DataTable must carry those three columns.
                parametros.AddRange(new object[] { "@a" + i, pTabla.Rows[i]["Altura"], "@v" + i, pTabla.Rows[i]["Volumen"], "@f" + i, pTabla.Rows[i]["FechaIngreso"] });
            }
            return Conexion.Ejecutar(sql.ToString(), parametros.ToArray());
        }
    }
}
