/*
 * Links one resource to one role at one station, with an active flag and the resource name.
 */
using System;

namespace Entidades
{
    public class RecursosRolEstacion
    {
        public int IdEstacion { get; set; }
        public int IdRecurso { get; set; }
        public int IdRol { get; set; }
        public bool Activo { get; set; }
        public string NombreRecurso { get; set; }
    }
}
