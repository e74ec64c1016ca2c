/*
 * Summary row of a fuel sale: times, gross money, discount and net money, price and volume,
 * station, islero, position, product and transaction ids and names, mileage, plate and the
 * seller's cedula and names.
 */
using System;

namespace Entidades
{
    public class VentaResumida
    {
        public bool EsRecuperada { get; set; }
        public DateTime FechaInicial { get; set; }
        public DateTime FechaFinal { get; set; }
        /// <summary>
        /// Descuento, Dinero and DineroNeto are held separately; this class does not compute
        /// DineroNeto.
        /// </summary>
        public decimal Descuento { get; set; }
        public decimal Dinero { get; set; }
        public decimal DineroNeto { get; set; }
        public decimal Precio { get; set; }
        public decimal Volumen { get; set; }
        public int IdEstacion { get; set; }
        public int IdIslero { get; set; }
        public int IdPosicion { get; set; }
        public int IdProducto { get; set; }
        public int IdVenta { get; set; }
        public int IdVentaLocal { get; set; }
        public int Kilometraje { get; set; }
        public int NumeroPosicionLocal { get; set; }
        public string Apellidos { get; set; }
        public string Cedula { get; set; }
        public string IdTipoTransaccion { get; set; }
        public string NombreProducto { get; set; }
        public string Nombres { get; set; }
        public string NombreTipoTransaccion { get; set; }
        public string Placa { get; set; }
    }
}
