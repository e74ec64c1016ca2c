/*
 * Card terminal record with a string id, a short id, a station and an active flag.
 */
using System;

namespace Entidades
{
    public class Datafono
    {
        public string idDatafono { get; set; }
        public string idCorto { get; set; }
        public int idEstacion { get; set; }
        public bool activo { get; set; }
    }
}
