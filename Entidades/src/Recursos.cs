/*
 * A resource with an id, a name and its list of sub-resources.
 */
using System;
using System.Collections.Generic;

namespace Entidades
{
    public class Recursos
    {
        public int IdRecurso { get; set; }
        public string NombreRecurso { get; set; }
        /// <summary>
        /// Starts as an empty list so items can be added without a null check.
        /// </summary>
        public List<SubRecurso> ListaSubRecurso { get; set; } = new List<SubRecurso>();
    }
}
