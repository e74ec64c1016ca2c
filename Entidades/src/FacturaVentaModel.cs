using System;

namespace Entidades
{
    /// <summary>
    /// Factura de una venta de combustible: numero (recibo de la venta) dentro del rango de la resolucion.
    /// </summary>
    public class FacturaVentaModel
    {
        public int IdResolucion { get; set; }
        public int Factura { get; set; }
        public int IdVenta { get; set; }
        public DateTime Fecha { get; set; }
        public string Placa { get; set; }
        public decimal Valor { get; set; }
        public bool Anulada { get; set; }
        public string Motivo { get; set; }
    }
}
