/*
 * Result of a credit authorization for a shop sale: the autorizado flag with its message and state
 * id, the client's identity and contact data, the remaining Saldo and a ValorDescuento amount.
 */
using System;

namespace Entidades
{
    public class RespuestaAutorizacionCreditoCanastaModel
    {
        public bool autorizado { get; set; }
        public string Mensaje { get; set; }
        public string IdEstadoAutorizacion { get; set; }
        public string Placa { get; set; }
        public string NombreCliente { get; set; }
        public string NIT { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
        public int IdAutorizacionCanastillaCredito { get; set; }
        public int IdCliente { get; set; }
        public decimal Saldo { get; set; }
        public decimal ValorDescuento { get; set; }
    }
}
