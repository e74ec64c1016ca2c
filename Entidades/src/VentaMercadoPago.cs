/*
 * A sale record with an ExternalId, a response text and a Sincronizada flag, plus station, local
 * sale number, position, volume, money, tax and product name.
 */
using System;

namespace Entidades
{
    public class VentaMercadoPago
    {
        public int IdVentaMercadoPago { get; set; }
        public int IdEstacion { get; set; }
        public int IdVentaLocal { get; set; }
        public int NumeroPosicionLocal { get; set; }
        public int Impuesto { get; set; }
        public decimal IdVenta { get; set; }
        public decimal Volumen { get; set; }
        public decimal Dinero { get; set; }
        public string IdDispensador { get; set; }
        public string ExternalId { get; set; }
        public string Respuesta { get; set; }
        public string NombreProducto { get; set; }
        public bool Sincronizada { get; set; }
    }
}
