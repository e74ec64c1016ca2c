/*
 * A sub-resource's id and name with whether it is active for a station role.
 */
using System;

namespace Entidades
{
    public class SubRecursosRolEstacionModel
    {
        public int IdSubRecurso { get; set; }
        public string NombreSubRecurso { get; set; }
        public bool SubRecursoRolEstacionActivo { get; set; }
    }
}
