/*
 * A payment form with a string id, a name and a POS visibility flag.
 */
using System;

namespace Entidades
{
    public class FormaPago
    {
        public string idFormaPago { get; set; }
        public string formaPago { get; set; }
        public bool visiblePOS { get; set; }
    }
}
