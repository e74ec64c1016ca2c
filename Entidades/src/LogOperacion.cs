/*
 * Holds only a station id and a user id.
 */
using System;

namespace Entidades
{
    public class LogOperacion
    {
        public int IdEstacion { get; set; }
        public int IdUsuario { get; set; }
    }
}
