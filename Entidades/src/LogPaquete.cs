/*
 * A logged packet row: time, station, dispenser, message type string and the packet itself as
 * text.
 */
using System;

namespace Entidades
{
    public class LogPaquete
    {
        public int IdLogPaquete { get; set; }
        public DateTime Fecha { get; set; }
        public int IdEstacion { get; set; }
        public string IdDispensador { get; set; }
        public string TipoMensaje { get; set; }
        public string Paquete { get; set; }
    }
}
