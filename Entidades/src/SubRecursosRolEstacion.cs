/*
 * Links one sub-resource to one role at one station, with an active flag and the sub-resource
 * name.
 */
using System;

namespace Entidades
{
    public class SubRecursosRolEstacion
    {
        public int IdEstacion { get; set; }
        public int IdSubRecurso { get; set; }
        public int IdRol { get; set; }
        public bool Activo { get; set; }
        public string NombreSubRecurso { get; set; }
    }
}
