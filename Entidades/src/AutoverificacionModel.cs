/*
 * Start and end volume and money readings for one position and product, with totals and
 * differences that callers must fill in.
 */
using System;

namespace Entidades
{
    public class AutoverificacionModel
    {
        public int Posicion { get; set; }
        public string Producto { get; set; }
        public double VolumenInicial { get; set; }
        public double VolumenFinal { get; set; }
        public double TotalVolumen { get; set; }
        public double DineroInicial { get; set; }
        public double DineroFinal { get; set; }
        public double TotalDinero { get; set; }
        public double TotalVentaDinero { get; set; }
        public double TotalVentaVolumen { get; set; }
        /// <summary>
        /// These are doubles, so a difference may carry a tiny binary rounding residue.
        /// </summary>
        public double DiferenciaVolumen { get; set; }
        public double DiferenciaDinero { get; set; }
    }
}
