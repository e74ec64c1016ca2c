/*
 * A product with an id, a name and a family id string.
 */
using System;

namespace Entidades
{
    public class Producto
    {
        public int idProducto { get; set; }
        public string nombreProducto { get; set; }
        public string idFamiliaProducto { get; set; }
    }
}
