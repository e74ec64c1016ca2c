/*
 * Online balance result with available and approval balances as decimals plus a message, client
 * name, plate and card number.
 */
using System;

namespace Entidades
{
    public class RespuestaSaldoOnLine
    {
        public decimal saldoDisponible { get; set; }
        public decimal saldoAprobacion { get; set; }
        public string mensaje { get; set; }
        public string nombreCliente { get; set; }
        public string placa { get; set; }
        public string nroTarjeta { get; set; }
    }
}
