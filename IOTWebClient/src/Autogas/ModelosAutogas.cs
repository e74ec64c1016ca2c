using System;
using System.Runtime.Serialization;

namespace IOTWebClient.Autogas
{
    // Modelos de la trama JSON de Autogas que AutogasOnlineService usa y que no estaban en el
    // codigo. Los nombres de los miembros son las llaves JSON (JsonService, DataContract).
    // VentaMasterOnlineModel es el de IOTWebClient.MasterOnline (alias en el csproj).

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
}
