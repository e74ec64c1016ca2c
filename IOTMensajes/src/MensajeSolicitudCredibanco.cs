using Entidades;

namespace IOTMensajes
{
    /// <summary>
    /// Solicitud del datáfono Credibanco: pide la venta pendiente de pago de una posición
    /// (solo la operación 0 está implementada en VentaBL).
    ///
    /// Trama de datos del dispensador (separada por coma), igual a la de Redeban:
    ///   0 codigoEstacionRedeban (código de la estación, Estacion.CodigoRedeban)
    ///   1 numeroPosicionLocal
    ///
    /// Respuesta a una venta pendiente de pago (RespuestaSolicitud):
    ///   00,dinero,idVenta,volumen,precio,idEstadoTransaccionPago,idTipoTransaccion
    /// </summary>
    public class MensajeSolicitudCredibanco
    {
        public int idOperacion { get; set; }
        public string codigoEstacionRedeban { get; set; }
        public int numeroPosicionLocal { get; set; }

        public MensajeSolicitudCredibanco(int pOperacion, string pDatosDispensador)
        {
            string[] campos = TramaDatafono.Campos(pDatosDispensador);
            idOperacion = pOperacion;
            codigoEstacionRedeban = TramaDatafono.Texto(campos, 0);
            numeroPosicionLocal = TramaDatafono.Entero(campos, 1);
        }

        public string RespuestaSolicitud(Venta pVenta)
        {
            return "00," + TramaDatafono.Numero(pVenta.dinero) + "," + pVenta.idVenta.ToString() + ","
                + TramaDatafono.Numero(pVenta.volumen) + "," + TramaDatafono.Numero(pVenta.precio) + ","
                + pVenta.idEstadoTransaccionPago + "," + pVenta.idTipoTransaccion;
        }
    }
}
