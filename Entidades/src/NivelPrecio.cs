/*
 * A price level id, its name, and a combined level-and-price text.
 */
using System;

namespace Entidades
{
    public class NivelPrecio
    {
        public int idNivelPrecio { get; set; }
        public string nivelPrecio { get; set; }
        public string nivelPrecioYPrecio { get; set; }
    }
}
