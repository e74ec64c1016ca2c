/*
 * A shop sale receipt: receipt number, the resolution prefix, number, range and validity dates,
 * station, island, terminal and imei, client data, amounts, line items, payments, the seller's
 * identity and annulment data.
 */
using System;
using System.Collections.Generic;

namespace Entidades
{
    public class VentaCanastilla
    {
        public int idVentaCanastilla { get; set; }
        public int recibo { get; set; }
        public int idEstacion { get; set; }
        public int rangoInicial { get; set; }
        public int rangoFinal { get; set; }
        public int idIslero { get; set; }
        public int numeroIslaLocal { get; set; }
        public int numeroTerminalLocal { get; set; }
        public string prefijo { get; set; }
        public string NumeroResolucion { get; set; }
        public string nit { get; set; }
        public string cliente { get; set; }
        public string telefonoCliente { get; set; }
        public string direccionCliente { get; set; }
        public string placa { get; set; }
        public string imei { get; set; }
        public DateTime fechaVenta { get; set; }
        public DateTime fechaInicioResolucion { get; set; }
        public DateTime fechaFinResolucion { get; set; }
        public DateTime fechaInicioTurno { get; set; }
        public DateTime fechaInicioTurnoCerrada { get; set; }
        /// <summary>
        /// valorBruto, impuesto, descuento and valorNeto are stored separately; nothing here
        /// derives valorNeto from the others.
        /// </summary>
        public decimal valorBruto { get; set; }
        public decimal impuesto { get; set; }
        public decimal descuento { get; set; }
        public decimal valorNeto { get; set; }
        /// <summary>
        /// detalleVentaCanastilla, pagosVenta and pagoVentaCanastilla have no initializers and
        /// start null; pagosVenta and pagoVentaCanastilla are two payment lists of different types.
        /// </summary>
        public List<DetalleVentaCanastilla> detalleVentaCanastilla { get; set; }
        public List<PagoVenta> pagosVenta { get; set; }
        public string Cedula { get; set; }
        public string Nombres { get; set; }
        public string Apellidos { get; set; }
        public bool Anulada { get; set; }
        /// <summary>
        /// FechaAnulada is non-nullable, so a sale that is not annulled still holds a date,
        /// DateTime.MinValue if never set; read Anulada first.
        /// </summary>
        public DateTime FechaAnulada { get; set; }
        public string Motivo { get; set; }
        public string Responsable { get; set; }
        public List<PagoVentaCanastilla> pagoVentaCanastilla { get; set; }
    }
}
