/*
 * A fuel sale at a dispenser: station and local ids, start and end times, volume, money and unit
 * price, initial and final volume and money readings, position and grade, plate, authorization
 * number, transaction type, payment state, mileage, islero and its payments.
 */
using System;
using System.Collections.Generic;

namespace Entidades
{
    public class Venta
    {
        public int idVenta { get; set; }
        public int idVentaLocal { get; set; }
        public int idEstacion { get; set; }
        public DateTime fechaInicial { get; set; }
        public DateTime fechaFinal { get; set; }
        public decimal volumen { get; set; }
        public decimal dinero { get; set; }
        public decimal precio { get; set; }
        public decimal volumenInicial { get; set; }
        public decimal volumenFinal { get; set; }
        public decimal dineroInicial { get; set; }
        public decimal dineroFinal { get; set; }
        public int numeroPosicionLocal { get; set; }
        public int numeroGradoLocal { get; set; }
        public int idPosicion { get; set; }
        public string identificadorWeb { get; set; }
        public string numeroAutorizacionOnLine { get; set; }
        public string placa { get; set; }
        public string idTipoTransaccion { get; set; }
        public string idEstadoTransaccionPago { get; set; }
        public int kilometraje { get; set; }
        public int idIslero { get; set; }
        /// <summary>
        /// pagosVenta has no initializer, so it is null until assigned and must be checked before
        /// iterating.
        /// </summary>
        public List<PagoVenta> pagosVenta { get; set; }
    }
}
