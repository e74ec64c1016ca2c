/*
 * An identifier tied to an owner and a plate.
 */
using System;

namespace Entidades
{
    public class Identificador
    {
        public int IdIdentificador { get; set; }
        public int IdPropietarioEDS { get; set; }
        public string Placa { get; set; }
        public string IdTipoIdentificador { get; set; }
        public string NombreIdentificador { get; set; }
        /// <summary>
        /// The underscore is needed because C# forbids a member named like its enclosing type.
        /// </summary>
        public string _Identificador { get; set; }
        public bool Activo { get; set; }
    }
}
