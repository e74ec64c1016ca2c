/*
 * Loads the rejected online authorizations of one station between two dates from the data layer
 * and maps each returned DataRow to an AutorizacionOnLine, keeping the row order.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Autorizaciones de venta a credito vistas desde la web.
    /// </summary>
    public class AutorizacionOnlineBL
    {
        public List<AutorizacionOnLine> TraerAutorizacionesOnlineRechazadas(int pIdEstacion, DateTime pFechaInicial, DateTime pFechaFinal)
        {
            List<AutorizacionOnLine> vlAutorizaciones = new List<AutorizacionOnLine>();
            // Columns are read by name, so a missing column throws; a DBNull in
            // IdAutorizacionOnLine or FechaAutorizacion makes Convert throw InvalidCastException,
            // while the Convert.ToString fields turn DBNull into an empty string.
            foreach (DataRow vlRow in new AutorizacionOnlineDA().TraerAutorizacionesOnlineRechazadas(pIdEstacion, pFechaInicial, pFechaFinal).Rows)
            {
                vlAutorizaciones.Add(new AutorizacionOnLine
                {
                    IdAutorizacionOnLine = Convert.ToInt32(vlRow["IdAutorizacionOnLine"]),
                    FechaAutorizacion = Convert.ToDateTime(vlRow["FechaAutorizacion"]),
                    IdTipoSistema = Convert.ToString(vlRow["IdTipoSistema"]),
                    IdentificadorWeb = Convert.ToString(vlRow["IdentificadorWeb"]),
                    Placa = Convert.ToString(vlRow["Placa"]),
                    Nombre = Convert.ToString(vlRow["Nombre"]),
                    Mensaje = Convert.ToString(vlRow["Mensaje"])
                });
            }
            return vlAutorizaciones;
        }
    }
}
