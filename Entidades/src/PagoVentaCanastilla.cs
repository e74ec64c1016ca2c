/*
 * Same shape as PagoVenta, for a shop sale payment.
 */
using System;

namespace Entidades
{
    public class PagoVentaCanastilla
    {
        public string idFormaPago { get; set; }
        public decimal valor { get; set; }
        public string referenciaPago { get; set; }
    }
}
