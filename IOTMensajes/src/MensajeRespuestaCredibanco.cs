namespace IOTMensajes
{
    /// <summary>
    /// Resultado de un pago con datáfono Credibanco, enviado por la terminal después de la transacción.
    ///
    /// Trama de datos del dispensador (separada por coma):
    ///   0 codigoEstacionRedeban, 1 numeroPosicionLocal
    /// Trama de datos del pago (separada por coma, números con punto decimal):
    ///   0 idVenta (el que se entregó en la solicitud)
    ///   1 valor
    ///   2 codigoRespuesta (código de respuesta de Credibanco, "00" = aprobada)
    ///   3 codigoAutorizacion
    ///   4 referencia (número de recibo del datáfono)
    ///   5 franquicia
    ///   6 ultimosDigitosTarjeta
    /// </summary>
    public class MensajeRespuestaCredibanco
    {
        public string codigoEstacionRedeban { get; set; }
        public int numeroPosicionLocal { get; set; }
        public int idVenta { get; set; }
        public decimal valor { get; set; }
        public string codigoRespuesta { get; set; }
        public string codigoAutorizacion { get; set; }
        public string referencia { get; set; }
        public string franquicia { get; set; }
        public string ultimosDigitosTarjeta { get; set; }

        public MensajeRespuestaCredibanco(string pDatosDispensador, string pData)
        {
            string[] dispensador = TramaDatafono.Campos(pDatosDispensador);
            codigoEstacionRedeban = TramaDatafono.Texto(dispensador, 0);
            numeroPosicionLocal = TramaDatafono.Entero(dispensador, 1);

            string[] campos = TramaDatafono.Campos(pData);
            idVenta = TramaDatafono.Entero(campos, 0);
            valor = TramaDatafono.Decimal(campos, 1);
            codigoRespuesta = TramaDatafono.Texto(campos, 2);
            codigoAutorizacion = TramaDatafono.Texto(campos, 3);
            referencia = TramaDatafono.Texto(campos, 4);
            franquicia = TramaDatafono.Texto(campos, 5);
            ultimosDigitosTarjeta = TramaDatafono.Texto(campos, 6);
        }
    }
}
