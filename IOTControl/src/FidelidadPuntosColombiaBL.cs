using System;

namespace IOTControl
{
    /// <summary>
    /// Cancelaciones de Puntos Colombia (modulo PNCOL) de una venta de combustible, identificada por su
    /// estacion y recibo (IdVentaLocal); las registra VentaBL.
    /// </summary>
    public class FidelidadPuntosColombiaBL
    {
        /// <summary>Cancela la acumulacion de puntos de la venta; false si no tenia acumulacion vigente.</summary>
        public bool CancelarAcumularVentaPuntosColimbia(int pIdEstacion, int pIdPosicion, int pIdVentaLocal, int pIdIslero, DateTime pFechaFinal)
        {
            return new VentaBL().insertarCancelacionAcumulacion(pIdVentaLocal, pIdEstacion);
        }

        /// <summary>Cancela la redencion de puntos de la venta; false si no tenia redencion vigente.</summary>
        public bool CancelarRedimirVentaPuntosColimbia(int pIdEstacion, int pIdPosicion, int pIdVentaLocal, int pIdIslero, DateTime pFechaFinal)
        {
            return new VentaBL().insertarCancelacionRedencionVenta(pIdVentaLocal, pIdEstacion);
        }
    }
}
