/*
 * An island with a global id, local number, station, active flag and update time.
 */
using System;

namespace Entidades
{
    public class Isla
    {
        public int idIsla { get; set; }
        public int numeroLocal { get; set; }
        public int IdEstacion { get; set; }
        public bool activo { get; set; }
        public DateTime FechaActualizacion { get; set; }
    }
}
