/*
 * Price of a product family at a price level in a station, with the family and level names copied
 * beside their ids.
 */
using System;

namespace Entidades
{
    public class PrecioProducto
    {
        public int idPrecioProducto { get; set; }
        public int idEstacion { get; set; }
        public decimal precio { get; set; }
        public string idFamiliaProducto { get; set; }
        public string familiaProducto { get; set; }
        public int idNivelPrecio { get; set; }
        public string nivelPrecio { get; set; }
    }
}
