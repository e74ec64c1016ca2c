/*
 * Sale data keyed by station, dispenser id and local sale number, with position and grade, times,
 * volume, money, price and initial and final readings.
 */
using System;

namespace Entidades
{
    public class VentaBeagleModel
    {
        public int IdEstacion { get; set; }
        public string IdDispensador { get; set; }
        public int IdVentaLocal { get; set; }
        public int NumeroPosicionLocal { get; set; }
        public int NumeroGradoLocal { get; set; }
        public DateTime FechaInicial { get; set; }
        public DateTime FechaFinal { get; set; }
        public decimal Volumen { get; set; }
        public decimal Dinero { get; set; }
        public decimal Precio { get; set; }
        public decimal VolumenInicial { get; set; }
        public decimal VolumenFinal { get; set; }
        public decimal DineroInicial { get; set; }
        public decimal DineroFinal { get; set; }
    }
}
