using System;
using System.Runtime.Serialization;

namespace IOTWebClient.Autogas
{
    // Modelos de la trama JSON de Autogas que AutogasOnlineService usa y que no estaban en el
    // codigo. Los nombres de los miembros son las llaves JSON (JsonService, DataContract).

    [DataContract]
    public class VentaMasterOnlineModel
    {
        public VentaMasterOnlineModel()
        {
            DetalleVentaVentaMasterOnline = new DetalleVentaMasterOnlineModel();
        }

        [DataMember]
        public int? IdVentaEstacion { get; set; }

        [DataMember]
        public DateTime FechaIni { get; set; }

        [DataMember]
        public DateTime FechaFin { get; set; }

        [DataMember]
        public int Posicion { get; set; }

        [DataMember]
        public int Manguera { get; set; }

        [DataMember]
        public Guid ReferenciaVenta { get; set; }

        [DataMember]
        public int? IdEstacion { get; set; }

        [DataMember]
        public string SerialIdentificador { get; set; }

        [DataMember]
        public DetalleVentaMasterOnlineModel DetalleVentaVentaMasterOnline { get; set; }
    }

    [DataContract]
    public class VentaMOLModel
    {
        [DataMember]
        public int ConsecVenta { get; set; }

        [DataMember]
        public int IdVentaEstacion { get; set; }

        [DataMember]
        public DateTime FechaIni { get; set; }

        [DataMember]
        public DateTime FechaFin { get; set; }

        [DataMember]
        public string IdEstacion { get; set; }

        [DataMember]
        public int Posicion { get; set; }

        [DataMember]
        public int Manguera { get; set; }

        [DataMember]
        public DetalleVentaMOLModel DetalleVentaVentaMasterOnline { get; set; }
    }

    /// <summary>
    /// Los mismos codigos de rechazo de IOTWebClient.MasterOnline.CodigoRespuestaEnum (el
    /// servicio de Autogas replica el de Master Online).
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
