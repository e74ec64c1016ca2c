/*
 * An island attendant with a cedula, names, contact data, a clave string, and active and admin
 * flags.
 */
using System;

namespace Entidades
{
    public class Islero
    {
        public int idIslero { get; set; }
        public int idEstacion { get; set; }
        public string cedula { get; set; }
        public string nombres { get; set; }
        public string apellidos { get; set; }
        public string clave { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
        public bool activo { get; set; }
        public bool esAdmin { get; set; }
    }
}
