/*
 * Reads and writes dispenser and position rows and queues requests for station equipment, each
 * method sending one parameterized SQL statement or batch through Conexion. Each method returns
 * the fetched table, the converted scalar, or the count that Conexion.Ejecutar reports.
 * ValidarDispensador holds the duplicate checks for dispensers, and InsertarDispensador and
 * ActualizarDispensador run none of their own. insertarSolicitudMedidasVeederRoot stamps
 * VeederRoot.FechaUltimaSolicitud, which is the column EstacionDA.traerProgramacionVeederRoot
 * compares against MinutosEntreLecturas to decide when the next reading is due.
 */
using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Dispensadores y sus posiciones (tablas de 01_estacion.sql).
    /// </summary>
    public class DispensadorDA
    {
        public DataTable TraerDispensador(string pIdDispensador)
        {
            // The LEFT JOIN keeps a dispenser that has no island, and NumeroIslaLocal then comes
            // back null.
            string sql = "SELECT d.IdDispensador, d.IdIsla, d.IdEstacion, i.NumeroIslaLocal, d.NumeroDispensadorLocal, d.Marca, d.Modelo, d.Activo, "
                + "d.IpLocal, d.DigitosDinero, d.PPUx10, d.ProximoServicio FROM Dispensador d LEFT JOIN Isla i ON i.IdIsla = d.IdIsla "
                + "WHERE d.IdDispensador = @idDispensador";
            return Conexion.TraerTabla(sql, "@idDispensador", pIdDispensador);
        }

        public DataTable traerPosicionesDispensador(string pIdDispensador)
        {
            // Positions come back ordered by their local number, and a dispenser with no island
            // still lists its positions because Isla is LEFT JOINed.
            string sql = "SELECT p.IdPosicion, p.NumeroPosicionLocal, p.NumeroGrados, p.Activo, p.IdDispensador, d.NumeroDispensadorLocal, "
                + "d.IdIsla, i.NumeroIslaLocal, p.NoIbutton, p.NoImpresora, p.NoTag, p.NoBanda "
                + "FROM Posicion p JOIN Dispensador d ON d.IdDispensador = p.IdDispensador LEFT JOIN Isla i ON i.IdIsla = d.IdIsla "
                + "WHERE p.IdDispensador = @idDispensador ORDER BY p.NumeroPosicionLocal";
            return Conexion.TraerTabla(sql, "@idDispensador", pIdDispensador);
        }

        /// <summary>
        /// Registra la solicitud de lectura Veeder-Root (SolicitudVeederRoot) y la hora en VeederRoot.
        /// </summary>
        public bool insertarSolicitudMedidasVeederRoot(string pIdVeederRoot, int pIdEstacion, string pClientId)
        {
            // Both statements go in one batch and share @idVeederRoot, and both take their times
            // from the database clock NOW() rather than a time computed in C#.
            string sql = "INSERT INTO SolicitudVeederRoot (IdVeederRoot, IdEstacion, ClientId, FechaSolicitud) VALUES (@idVeederRoot, @idEstacion, @clientId, NOW());"
                + "UPDATE VeederRoot SET FechaUltimaSolicitud = NOW() WHERE IdVeederRoot = @idVeederRoot;";
            return Conexion.Ejecutar(sql, "@idVeederRoot", pIdVeederRoot, "@idEstacion", pIdEstacion, "@clientId", pClientId) > 0;
        }

        /// <summary>Dispensadores con ese id (-1) u otros de la estacion con ese numero (-2); 0 si ninguno.</summary>
        public int ValidarDispensador(string pIdDispensador, int pIdEstacion, int pNumeroLocal, bool pNuevo)
        {
            // The WHEN branches are tested in order, so -1 takes precedence over -2. With @nuevo
            // false the id check is skipped, and the <> clause excludes the dispenser itself so it
            // can keep its own number. For example, a new "D9" with number 3 in a station where
            // "D2" has number 3 yields -2, while editing "D2" with number 3 yields 0.
            string sql = "SELECT CASE WHEN @nuevo AND EXISTS (SELECT 1 FROM Dispensador WHERE IdDispensador = @idDispensador) THEN -1 "
                + "WHEN EXISTS (SELECT 1 FROM Dispensador WHERE IdEstacion = @idEstacion AND NumeroDispensadorLocal = @numero AND IdDispensador <> @idDispensador) THEN -2 "
                + "ELSE 0 END";
            return Convert.ToInt32(Conexion.Escalar(sql, "@nuevo", pNuevo, "@idDispensador", pIdDispensador, "@idEstacion", pIdEstacion, "@numero", pNumeroLocal));
        }

        /// <summary>
        /// This method runs no duplicate check and passes the raw Ejecutar count back to the
        /// caller.
        /// </summary>
        public int InsertarDispensador(string pIdDispensador, int pIdEstacion, int pIdIsla, int pNumeroLocal, string pMarca, string pModelo, bool pActivo,
            bool pPPUx10, decimal pProximoServicio)
        {
            string sql = "INSERT INTO Dispensador (IdDispensador, IdEstacion, IdIsla, NumeroDispensadorLocal, Marca, Modelo, Activo, PPUx10, ProximoServicio) "
                + "VALUES (@idDispensador, @idEstacion, @idIsla, @numero, @marca, @modelo, @activo, @ppu, @proximoServicio)";
            return Conexion.Ejecutar(sql, "@idDispensador", pIdDispensador, "@idEstacion", pIdEstacion, "@idIsla", pIdIsla, "@numero", pNumeroLocal,
                "@marca", pMarca, "@modelo", pModelo, "@activo", pActivo, "@ppu", pPPUx10, "@proximoServicio", pProximoServicio);
        }

        /// <summary>
        /// IdEstacion and IdDispensador are never changed here, because the dispenser is only
        /// located by IdDispensador.
        /// </summary>
        public int ActualizarDispensador(string pIdDispensador, int pIdIsla, int pNumeroLocal, string pMarca, string pModelo, bool pActivo,
            bool pPPUx10, decimal pProximoServicio)
        {
            string sql = "UPDATE Dispensador SET IdIsla = @idIsla, NumeroDispensadorLocal = @numero, Marca = @marca, Modelo = @modelo, Activo = @activo, "
                + "PPUx10 = @ppu, ProximoServicio = @proximoServicio WHERE IdDispensador = @idDispensador";
            return Conexion.Ejecutar(sql, "@idDispensador", pIdDispensador, "@idIsla", pIdIsla, "@numero", pNumeroLocal, "@marca", pMarca,
                "@modelo", pModelo, "@activo", pActivo, "@ppu", pPPUx10, "@proximoServicio", pProximoServicio);
        }

        /// <summary>
        /// Only the Activo flag is touched, and the dispenser's positions keep their own Activo
        /// values.
        /// </summary>
        public int cambiarEstadoDispensador(string pIdDispensador, bool pActivo)
        {
            return Conexion.Ejecutar("UPDATE Dispensador SET Activo = @activo WHERE IdDispensador = @idDispensador",
                "@idDispensador", pIdDispensador, "@activo", pActivo);
        }

        /// <summary>Registra la solicitud de configuracion del dispensador (SolicitudConfiguracionDispensador).</summary>
        public int solicitarConfiguracion(string pIdDispensador)
        {
            // Every call adds a new request row, and earlier pending requests for the same
            // dispenser are neither checked nor merged.
            return Conexion.Ejecutar("INSERT INTO SolicitudConfiguracionDispensador (IdDispensador, FechaSolicitud) VALUES (@idDispensador, NOW())",
                "@idDispensador", pIdDispensador);
        }

        /// <summary>Mayor estado registrado de las posiciones activas del dispensador (0 sin posiciones).</summary>
        public int TraerEstadoPosiciones(string pIdDispensador)
        {
            // IFNULL turns the NULL from MAX over no rows into 0. For example, active positions in
            // states 2 and 5 give 5, and the dispenser's own Activo flag is not consulted.
            return Convert.ToInt32(Conexion.Escalar("SELECT IFNULL(MAX(IdEstadoPosicion), 0) FROM Posicion WHERE IdDispensador = @idDispensador AND Activo = 1",
                "@idDispensador", pIdDispensador));
        }
    }
}
