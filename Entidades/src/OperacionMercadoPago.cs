/*
 * Logs one operation on an order: order id, station, time, and the operation and response text.
 */
using System;

namespace Entidades
{
    public class OperacionMercadoPago
    {
        public int IdOrden { get; set; }
        public int IdEstacion { get; set; }
        public DateTime Fecha { get; set; }
        public string Operacion { get; set; }
        public string Respuesta { get; set; }
    }
}
