/*
 * An identifier type as a string id and a name.
 */
using System;

namespace Entidades
{
    public class TipoIdentificador
    {
        public string IdTipoIdentificador { get; set; }
        public string Nombre { get; set; }
    }
}
