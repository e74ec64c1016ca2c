using System;
using System.Runtime.Serialization;

namespace IOTWebClient.MasterOnline
{
    // Modelos de la trama JSON de Master Online que MasterOnlineService usa y que no estaban en
    // el codigo. Los nombres de los miembros son las llaves JSON (JsonService, DataContract).
    // CredencialModel y DetalleVentaMasterOnlineModel son los de IOTWebClient.Autogas (alias en el csproj).

    [DataContract]
    public class CodigoProductoSistemaModel
    {
        [DataMember]
        public int IdCodigoProductoSistema { get; set; }

        [DataMember]
        public string CodigoProducto { get; set; }

        [DataMember]
        public int IdProducto { get; set; }

        [DataMember]
        public int IdTipoSistema { get; set; }
    }

    /// <summary>
    /// Codigos de rechazo que llegan en CodRespuesta como "n|n|". "00" es aprobado; los
    /// rechazos se numeran desde 1 en el orden de los mensajes de AutogasOnlineService.
    /// </summary>
    public enum CodigoRespuestaEnum
    {
        VehiculoSerial = 1,
        EstacionExiste = 2,
        EmpresaExiste = 3,
        CuentaExiste = 4,
        CuentaBloqueo = 5,
        CuentaFechaVigencia = 6,
        VehiculoExiste = 7,
        VehiculoBloqueo = 8,
        VehiculoMapa = 9,
        VehiculoKm = 10,
        VehiculoRangoKm = 11,
        VehiculoVisitaDia = 12,
        VehiculoVisitaSem = 13,
        VehiculoVisitaMes = 14,
        VehiculoModoControlDia = 15,
        VehiculoModoControlSem = 16,
        VehiculoModoControlMes = 17,
        VehiculoProducto = 18,
        VehiculoCupo = 19,
        VehiculoTanqueando = 20,
        DineroDia = 21,
        DineroSem = 22,
        DineroMes = 23
    }
}
