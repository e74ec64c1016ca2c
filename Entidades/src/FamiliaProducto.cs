/*
 * Product family lookup pair: a string id and a display name.
 */
using System;

namespace Entidades
{
    public class FamiliaProducto
    {
        public string idFamiliaProducto { get; set; }
        public string familiaProducto { get; set; }
    }
}
