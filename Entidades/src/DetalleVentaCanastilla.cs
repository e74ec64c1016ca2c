/*
 * A shop sale line joined to its sale by idVentaCanastilla, with the product name and codes copied
 * beside idProductoCanastilla.
 */
using System;

namespace Entidades
{
    public class DetalleVentaCanastilla
    {
        public int idDetalleVentaCanastilla { get; set; }
        public int idVentaCanastilla { get; set; }
        public int idProductoCanastilla { get; set; }
        public int cantidad { get; set; }
        public string nombreProducto { get; set; }
        public string codigoBarras { get; set; }
        public string codigoSistema { get; set; }
        public decimal precioUnitario { get; set; }
        public decimal impuesto { get; set; }
        /// <summary>
        /// Set by callers; this class does not compute it from cantidad and precioUnitario.
        /// </summary>
        public decimal total { get; set; }
    }
}
