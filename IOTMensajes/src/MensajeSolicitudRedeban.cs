using Entidades;

namespace IOTMensajes
{
    /// <summary>
    /// Solicitud del datáfono Redeban: pide la venta pendiente de pago (operación 0) o de anulación
    /// (operación 1) de una posición.
    ///
    /// Trama de datos del dispensador (separada por coma):
    ///   0 codigoEstacionRedeban (código Redeban de la estación, Estacion.CodigoRedeban)
    ///   1 numeroPosicionLocal
    ///
    /// Respuesta a una venta pendiente de pago (RespuestaSolicitud):
    ///   00,dinero,idVenta,volumen,precio,idEstadoTransaccionPago,idTipoTransaccion
    /// (la respuesta de anulación "01,referencia,idVenta,1111,idIslero" y los errores "99,texto" los
    /// arma VentaBL).
    /// </summary>
    public class MensajeSolicitudRedeban
    {
        public int idOperacion { get; set; }
        public string codigoEstacionRedeban { get; set; }
        public int numeroPosicionLocal { get; set; }

        public MensajeSolicitudRedeban(int pOperacion, string pDatosDispensador)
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
