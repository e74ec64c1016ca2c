/*
 * A payment order tied to a station, shift, position and sale, with a remote id, status, external
 * reference and two flags.
 */
using System;

namespace Entidades
{
    public class OrdenMercadoPagoModel
    {
        public int IdOrden { get; set; }
        public int IdEstacion { get; set; }
        public int Fk_IdTurno { get; set; }
        public int IdPosicion { get; set; }
        public DateTime Fecha { get; set; }
        public decimal IdVenta { get; set; }
        public string ExternalReference { get; set; }
        public string Id { get; set; }
        public string OrderStatus { get; set; }
        public string Identificador { get; set; }
        /// <summary>
        /// A float, so only about seven significant digits survive.
        /// </summary>
        public float Valor { get; set; }
        public bool Sincronizada { get; set; }
        /// <summary>
        /// Two separate flags, both false on a new instance.
        /// </summary>
        public bool OrdenGenerada { get; set; }
    }
}
