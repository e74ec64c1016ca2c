using System;
using IOTData;

namespace IOTControl
{
    /// <summary>
    /// Registra cada intercambio con un sistema externo (peticion, respuesta, tipo de operacion y
    /// sistema) en el log de operaciones web. idVenta 0 se guarda como sin venta.
    /// </summary>
    public class LogOperacionBL
    {
        public bool insertarOperacionWeb(DateTime pFechaPeticion, DateTime pFechaRespuesta, string pPeticion, string pRespuesta, string pIdTipoOperacion, string pIdTipoSistema, int pIdEstacion, int pIdVenta)
        {
            LogOperacionDA vlLogOperacionDA = new LogOperacionDA();
            return vlLogOperacionDA.insertarOperacionWeb(pFechaPeticion, pFechaRespuesta, pPeticion, pRespuesta, pIdTipoOperacion, pIdTipoSistema, pIdEstacion, pIdVenta);
        }
    }
}
