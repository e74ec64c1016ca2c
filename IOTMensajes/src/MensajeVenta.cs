/*
 * Plain carrier of a fuel sale's fields with public get/set properties and no logic or validation,
 * so each value is whatever the sender set and unset ones keep their defaults (0,
 * DateTime.MinValue, null strings).
 */
using System;

namespace IOTMensajes
{
    /// <summary>
    /// Venta de combustible terminada, tal como la reporta el controlador de surtidores.
    /// </summary>
    public class MensajeVenta
    {
        public int idEstacion { get; set; }
        public int idVentaLocal { get; set; }
        public int numeroPosicionLocal { get; set; }
        public int numeroGradoLocal { get; set; }
        public int idIslero { get; set; }
        public DateTime fechaInicial { get; set; }
        public DateTime fechaFinal { get; set; }
        public decimal volumen { get; set; }
        public decimal dinero { get; set; }
        public decimal precio { get; set; }
        /// <summary>
        /// The initial and final readings are stored as given; nothing here checks that volumen or
        /// dinero match their differences.
        /// </summary>
        public decimal volumenInicial { get; set; }
        public decimal volumenFinal { get; set; }
        public decimal dineroInicial { get; set; }
        public decimal dineroFinal { get; set; }
        public string idTipoTransaccion { get; set; }
        public string identificadorWeb { get; set; }
        public string placa { get; set; }
        public int kilometraje { get; set; }
    }
}
