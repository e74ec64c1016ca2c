/*
 * One payment of a sale: a form id, a decimal amount and a reference.
 */
using System;

namespace Entidades
{
    public class PagoVenta
    {
        public string idFormaPago { get; set; }
        public decimal valor { get; set; }
        public string referenciaPago { get; set; }
    }
}
