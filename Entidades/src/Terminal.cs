/*
 * A station terminal known by local number and imei, with type, print and lectorBanda flags, a
 * resolution id, active flag and the time its credits were last updated.
 */
using System;

namespace Entidades
{
    public class Terminal
    {
        public int idEstacion { get; set; }
        public int numeroTerminalLocal { get; set; }
        public string imei { get; set; }
        public DateTime FechaUltimaActualizacionCreditos { get; set; }
        public string tipo { get; set; }
        public bool imprimir { get; set; }
        public bool lectorBanda { get; set; }
        public int IdResolucion { get; set; }
        public bool Activo { get; set; }
    }
}
