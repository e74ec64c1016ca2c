/*
 * A sub-resource with an int id and a name.
 */
using System;

namespace Entidades
{
    public class SubRecurso
    {
        public int IdSubRecurso { get; set; }
        public string NombreSubRecurso { get; set; }
    }
}
