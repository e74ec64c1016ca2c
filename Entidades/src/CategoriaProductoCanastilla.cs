/*
 * A shop product category tied to one owner through IdPropietarioEDS, with an active flag.
 */
using System;

namespace Entidades
{
    public class CategoriaProductoCanastilla
    {
        public int IdCategoriaProducto { get; set; }
        public int IdPropietarioEDS { get; set; }
        public string NombreCategoria { get; set; }
        public bool Activo { get; set; }
    }
}
