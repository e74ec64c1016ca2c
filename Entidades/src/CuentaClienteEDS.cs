/*
 * An account under a ClienteEDS through IdClienteEDS, with a price level, a decimal opening limit
 * and balance, and a creation-to-end date window.
 */
using System;

namespace Entidades
{
    public class CuentaClienteEDS
    {
        public int IdCuentaCliente { get; set; }
        public int IdClienteEDS { get; set; }
        public string Nombre { get; set; }
        public string IdTipoCuentaCliente { get; set; }
        public int IdNivelPrecio { get; set; }
        public decimal CupoApertura { get; set; }
        public decimal SaldoActual { get; set; }
        public DateTime FechaCreacion { get; set; }
        /// <summary>
        /// Not nullable: when unset, it is DateTime.MinValue.
        /// </summary>
        public DateTime FechaFinalizacion { get; set; }
        public string CentroCosto { get; set; }
        public bool Activo { get; set; }
    }
}
