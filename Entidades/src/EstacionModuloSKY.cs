/*
 * Station-to-module link by IdEstacion and IdModuloSKY, with config text, price, active flag and
 * modification time.
 */
using System;

namespace Entidades
{
    public class EstacionModuloSKY
    {
        public int IdEstacion { get; set; }
        public string IdModuloSKY { get; set; }
        public string ParametrosConfig { get; set; }
        public bool Activo { get; set; }
        public decimal Precio { get; set; }
        public DateTime FechaModificacion { get; set; }
    }
}
