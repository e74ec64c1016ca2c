/*
 * Result of inserting a sale: receipt number, points accumulated, processed flag and a loyalty
 * error text.
 */
using System;

namespace Entidades
{
    public class RespuestaInsertarVenta
    {
        public int recibo { get; set; }
        public int puntosAcumulados { get; set; }
        public bool procesado { get; set; }
        public string errorFidelidad { get; set; }
    }
}
