/*
 * Reads the packet log rows for a date range from LogDA and maps each DataRow into a LogPaquete.
 * Ids and the date go through Convert, while the dispenser id, message type and packet text are
 * read as strings.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Log de paquetes enviados a las tarjetas de los dispensadores.
    /// </summary>
    public class LogBL
    {
        public List<LogPaquete> TraerLogPaquetes(DateTime pDesde, DateTime pHasta)
        {
            List<LogPaquete> vlLista = new List<LogPaquete>();
            // A new LogDA is created on each call. An empty table yields an empty list, never
            // null.
            foreach (DataRow vlRow in new LogDA().TraerLogPaquetes(pDesde, pHasta).Rows)
            {
                LogPaquete vlPaquete = new LogPaquete();
                vlPaquete.IdLogPaquete = Convert.ToInt32(vlRow["IdLogPaquete"]);
                vlPaquete.Fecha = Convert.ToDateTime(vlRow["Fecha"]);
                vlPaquete.IdEstacion = Convert.ToInt32(vlRow["IdEstacion"]);
                vlPaquete.IdDispensador = vlRow["IdDispensador"].ToString();
                vlPaquete.TipoMensaje = vlRow["TipoMensaje"].ToString();
                vlPaquete.Paquete = vlRow["Paquete"].ToString();
                vlLista.Add(vlPaquete);
            }
            return vlLista;
        }
    }
}
