namespace IOTMensajes
{
    /// <summary>
    /// Resultado de un pago con datáfono Redeban, enviado por la terminal después de la transacción.
    ///
    /// Trama de datos del dispensador (separada por coma):
    ///   0 codigoEstacionRedeban, 1 numeroPosicionLocal
    /// Trama de datos del pago (separada por coma, números con punto decimal):
    ///   0 idOperacionRedeban (0 = pago aprobado, 1 = pago rechazado)
    ///   1 idVenta (el que se entregó en la solicitud)
    ///   2 valor
    ///   3 codigoRespuesta (código de respuesta de Redeban)
    ///   4 codigoAutorizacion
    ///   5 referencia (número de recibo del datáfono; numérico, se devuelve al anular)
    ///   6 franquicia
    ///   7 ultimosDigitosTarjeta
    /// </summary>
    public class MensajeRespuestaRedeban
    {
        public string codigoEstacionRedeban { get; set; }
        public int numeroPosicionLocal { get; set; }
        public int idOperacionRedeban { get; set; }
        public int idVenta { get; set; }
        public decimal valor { get; set; }
        public string codigoRespuesta { get; set; }
        public string codigoAutorizacion { get; set; }
        public string referencia { get; set; }
        public string franquicia { get; set; }
        public string ultimosDigitosTarjeta { get; set; }

        public MensajeRespuestaRedeban(string pDatosDispensador, string pData)
        {
            string[] dispensador = TramaDatafono.Campos(pDatosDispensador);
            codigoEstacionRedeban = TramaDatafono.Texto(dispensador, 0);
            numeroPosicionLocal = TramaDatafono.Entero(dispensador, 1);

            string[] campos = TramaDatafono.Campos(pData);
            // A missing or unreadable operation must not be taken as an approved payment (0).
            idOperacionRedeban = TramaDatafono.Texto(campos, 0) == "" ? -1 : TramaDatafono.Entero(campos, 0);
            idVenta = TramaDatafono.Entero(campos, 1);
            valor = TramaDatafono.Decimal(campos, 2);
            codigoRespuesta = TramaDatafono.Texto(campos, 3);
            codigoAutorizacion = TramaDatafono.Texto(campos, 4);
            referencia = TramaDatafono.Texto(campos, 5);
            franquicia = TramaDatafono.Texto(campos, 6);
            ultimosDigitosTarjeta = TramaDatafono.Texto(campos, 7);
        }
    }
}
