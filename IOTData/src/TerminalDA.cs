/*
 * Reads and writes terminal rows keyed by IMEI, through Conexion with name/value parameter pairs.
 * It offers two count queries a caller can run before saving: one checks the local number inside a
 * station, the other checks the IMEI across all stations.
 */
using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Terminales (POS de mano) de la estacion (tabla Terminal, llave Imei). El numero local no se
    /// repite en la estacion; el IMEI no se repite en ninguna.
    /// </summary>
    public class TerminalDA
    {
        /// <summary>
        /// Shared column list. It ends in a space so that a WHERE clause can be appended directly.
        /// </summary>
        private const string Columnas = "SELECT Imei, IdEstacion, NumeroTerminalLocal, Tipo, Imprimir, LectorTerminal, Activo FROM Terminal ";

        public DataTable TraerTerminales(int pIdEstacion)
        {
            return Conexion.TraerTabla(Columnas + "WHERE IdEstacion = @idEstacion ORDER BY NumeroTerminalLocal", "@idEstacion", pIdEstacion);
        }

        public DataTable TraerTerminal(string pImei)
        {
            return Conexion.TraerTabla(Columnas + "WHERE Imei = @imei", "@imei", pImei);
        }

        /// <summary>Otras terminales de la estacion con ese numero (pImei se excluye).</summary>
        public int ContarNumeroTerminal(int pIdEstacion, int pNumeroLocal, string pImei)
        {
            // The IMEI being edited is excluded. For a new terminal, pass its new IMEI; it matches
            // no row yet, so every terminal of the station counts.
            string sql = "SELECT COUNT(*) FROM Terminal WHERE IdEstacion = @idEstacion AND NumeroTerminalLocal = @numero AND Imei <> @imei";
            return Convert.ToInt32(Conexion.Escalar(sql, "@idEstacion", pIdEstacion, "@numero", pNumeroLocal, "@imei", pImei));
        }

        public int ContarImei(string pImei)
        {
            // There is no station filter, so a terminal with this IMEI in any station counts.
            return Convert.ToInt32(Conexion.Escalar("SELECT COUNT(*) FROM Terminal WHERE Imei = @imei", "@imei", pImei));
        }

        public int InsertarTerminal(string pImei, int pIdEstacion, int pNumeroLocal, string pTipo, bool pImprimir, bool pLectorBanda, bool pActivo, int pIdUsuario)
        {
            // The key is the IMEI the caller supplies, so the result is whatever Conexion.Ejecutar
            // returns, not a generated id. pLectorBanda is written to LectorTerminal.
            string sql = "INSERT INTO Terminal (Imei, IdEstacion, NumeroTerminalLocal, Tipo, Imprimir, LectorTerminal, Activo, IdUsuario) "
                + "VALUES (@imei, @idEstacion, @numero, @tipo, @imprimir, @lector, @activo, @idUsuario)";
            return Conexion.Ejecutar(sql, "@imei", pImei, "@idEstacion", pIdEstacion, "@numero", pNumeroLocal, "@tipo", pTipo, "@imprimir", pImprimir,
                "@lector", pLectorBanda, "@activo", pActivo, "@idUsuario", pIdUsuario);
        }

        public int ActualizarTerminal(string pImei, int pNumeroLocal, string pTipo, bool pImprimir, bool pLectorBanda, bool pActivo, int pIdUsuario)
        {
            // The IMEI selects the row, so neither it nor the station can change here. IdUsuario
            // is overwritten on every update.
            string sql = "UPDATE Terminal SET NumeroTerminalLocal = @numero, Tipo = @tipo, Imprimir = @imprimir, LectorTerminal = @lector, Activo = @activo, "
                + "IdUsuario = @idUsuario WHERE Imei = @imei";
            return Conexion.Ejecutar(sql, "@imei", pImei, "@numero", pNumeroLocal, "@tipo", pTipo, "@imprimir", pImprimir, "@lector", pLectorBanda,
                "@activo", pActivo, "@idUsuario", pIdUsuario);
        }
    }
}
