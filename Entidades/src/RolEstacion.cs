/*
 * A role defined for one station, with id, name and an active flag.
 */
using System;

namespace Entidades
{
    public class RolEstacion
    {
        public int IdRol { get; set; }
        public int IdEstacion { get; set; }
        public string NombreRol { get; set; }
        public bool Activo { get; set; }
    }
}
