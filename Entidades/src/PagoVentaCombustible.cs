/*
 * A fuel sale payment keyed by IdVentaLocal, with a form id, amount and reference.
 */
using System;

namespace Entidades
{
    public class PagoVentaCombustible
    {
        public int IdVentaLocal { get; set; }
        public string IdFormaPago { get; set; }
        public decimal Valor { get; set; }
        public string Referencia { get; set; }
    }
}
