/*
 * Result of an online sale authorization: approval flag, response code and message, authorization
 * number, payment form, client and plate, and the authorized money or volume with unit price and
 * balance.
 */
using System;

namespace Entidades
{
    public class RespuestaAutorizacionOnLine
    {
        public bool autorizado { get; set; }
        /// <summary>
        /// esDinero, EsPorcentajeDescuento and InformacionAdicional are independent bools; this
        /// class does not tie esDinero to dineroAutorizado or volumenAutorizado.
        /// </summary>
        public bool esDinero { get; set; }
        public bool EsPorcentajeDescuento { get; set; }
        public bool InformacionAdicional { get; set; }
        public int ModoControl { get; set; }
        /// <summary>
        /// visitaDia, visitaSem and visitaMes are int counts, while the vol* and din* fields below
        /// hold decimal volume and money per visit, day, week and month.
        /// </summary>
        public int visitaDia { get; set; }
        public int visitaSem { get; set; }
        public int visitaMes { get; set; }
        public string codRespuesta { get; set; }
        public string NumeroAutorizacionOnLine { get; set; }
        public string mensajeRespuesta { get; set; }
        public string idFormaPago { get; set; }
        public string nombreCliente { get; set; }
        public string placa { get; set; }
        public decimal dineroAutorizado { get; set; }
        public decimal volumenAutorizado { get; set; }
        public decimal ppu { get; set; }
        public decimal saldo { get; set; }
        public decimal volVisita { get; set; }
        public decimal volDia { get; set; }
        public decimal volSem { get; set; }
        public decimal volMes { get; set; }
        public decimal dinVisita { get; set; }
        public decimal dinDia { get; set; }
        public decimal dinSem { get; set; }
        public decimal dinMes { get; set; }
        public decimal valorDescuneto { get; set; }
    }
}
