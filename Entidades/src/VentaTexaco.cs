/*
 * A compact fuel sale record: station, global and local sale ids, position, product, islero,
 * transaction type, volume, money, unit price and shift start.
 */
using System;

namespace Entidades
{
    public class VentaTexaco
    {
        public int IdEstacion { get; set; }
        public int IdVenta { get; set; }
        public int IdVentaLocal { get; set; }
        public int Posicion { get; set; }
        public int IdProducto { get; set; }
        public int IdIslero { get; set; }
        public string IdTipoTransaccion { get; set; }
        public decimal Volumen { get; set; }
        public decimal Dinero { get; set; }
        public decimal Ppu { get; set; }
        public DateTime FechaInicioTurno { get; set; }
    }
}
