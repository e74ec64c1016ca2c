/*
 * Turns terminal rows from TerminalDA into Terminal objects and checks for duplicates with count
 * queries before it writes. An insert checks the local number inside the station first and the
 * IMEI second, so a terminal that clashes on both gets -1, not -2. An update runs only the
 * local-number check. Each method makes its own TerminalDA, and nothing is kept between calls.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Terminales (POS de mano) de la estacion, identificadas por su IMEI. Codigos: &gt;0 ok, -1 numero
    /// local repetido en la estacion, -2 IMEI ya registrado. pIdUsuario queda como quien guardo la terminal.
    /// </summary>
    public class TerminalBL
    {
        public List<Terminal> TraerTerminales(int pIdEstacion)
        {
            // An empty table gives an empty list, never null.
            List<Terminal> vlLista = new List<Terminal>();
            foreach (DataRow vlRow in new TerminalDA().TraerTerminales(pIdEstacion).Rows)
            {
                vlLista.Add(CrearTerminal(vlRow));
            }
            return vlLista;
        }

        /// <summary>La terminal con ese IMEI; sin fila, una Terminal vacia.</summary>
        public Terminal TraerTerminal(string pImei)
        {
            DataTable vlTabla = new TerminalDA().TraerTerminal(pImei);
            // Only the first row is used. When there is no row, callers get a Terminal whose
            // fields hold their defaults and must test a field to tell it apart.
            return vlTabla.Rows.Count > 0 ? CrearTerminal(vlTabla.Rows[0]) : new Terminal();
        }

        public int InsertarTerminal(Terminal pTerminal, int pIdUsuario)
        {
            TerminalDA vlTerminalDA = new TerminalDA();
            // The station and local number are sent together with the IMEI. If this count is above
            // zero, ContarImei is never called.
            if (vlTerminalDA.ContarNumeroTerminal(pTerminal.idEstacion, pTerminal.numeroTerminalLocal, pTerminal.imei) > 0)
            {
                return -1;
            }
            if (vlTerminalDA.ContarImei(pTerminal.imei) > 0)
            {
                return -2;
            }
            // Whatever TerminalDA returns is passed straight back; pIdUsuario is stored as the
            // user who saved the terminal.
            return vlTerminalDA.InsertarTerminal(pTerminal.imei, pTerminal.idEstacion, pTerminal.numeroTerminalLocal, pTerminal.tipo, pTerminal.imprimir,
                pTerminal.lectorBanda, pTerminal.Activo, pIdUsuario);
        }

        public int ActualizarTerminal(Terminal pTerminal, int pIdUsuario)
        {
            TerminalDA vlTerminalDA = new TerminalDA();
            // This is the same local-number check as on insert. The update call below takes no
            // station id, so a terminal cannot change station through this method.
            if (vlTerminalDA.ContarNumeroTerminal(pTerminal.idEstacion, pTerminal.numeroTerminalLocal, pTerminal.imei) > 0)
            {
                return -1;
            }
            return vlTerminalDA.ActualizarTerminal(pTerminal.imei, pTerminal.numeroTerminalLocal, pTerminal.tipo, pTerminal.imprimir, pTerminal.lectorBanda,
                pTerminal.Activo, pIdUsuario);
        }

        /// <summary>
        /// Convert.ToInt32 and Convert.ToBoolean throw on DBNull, so IdEstacion,
        /// NumeroTerminalLocal, Imprimir, LectorTerminal and Activo must not be null in any row
        /// read here.
        /// </summary>
        private static Terminal CrearTerminal(DataRow pRow)
        {
            Terminal vlTerminal = new Terminal();
            vlTerminal.imei = pRow["Imei"].ToString();
            vlTerminal.idEstacion = Convert.ToInt32(pRow["IdEstacion"]);
            vlTerminal.numeroTerminalLocal = Convert.ToInt32(pRow["NumeroTerminalLocal"]);
            vlTerminal.tipo = pRow["Tipo"].ToString();
            vlTerminal.imprimir = Convert.ToBoolean(pRow["Imprimir"]);
            // The column is named LectorTerminal while the property is lectorBanda; renaming
            // either one means updating this line.
            vlTerminal.lectorBanda = Convert.ToBoolean(pRow["LectorTerminal"]);
            vlTerminal.Activo = Convert.ToBoolean(pRow["Activo"]);
            return vlTerminal;
        }
    }
}
