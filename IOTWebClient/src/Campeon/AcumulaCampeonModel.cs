/*
 * Defines the JSON body that FidelidadService.AcumularFidelizarVenta posts to the loyalty endpoint
 * to record a fuel sale. Each JsonProperty attribute fixes the exact key written by Json.NET, so
 * renaming a property in C# does not change the wire format. The Controller value picks the remote
 * operation, and the sale, card and login data all travel together in this one object.
 */
using Newtonsoft.Json;

namespace IOTWebClient.Campeon
{
    public class AcumulaCampeonModel
    {
        [JsonProperty("Controller")]
        public string Controller { get; set; }

        [JsonProperty("VGNumeroTransaccion")]
        public string VGNumeroTransaccion { get; set; }

        /// <summary>
        /// The start and end times are plain strings, so the format is chosen by the caller, which
        /// writes them as "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        [JsonProperty("VGFechaHoraIniTanqueo")]
        public string VGFechaHoraIniTanqueo { get; set; }

        [JsonProperty("VGFechahoraFinTanqueo")]
        public string VGFechahoraFinTanqueo { get; set; }

        [JsonProperty("VGNumeroTurno")]
        public int VGNumeroTurno { get; set; }

        [JsonProperty("VGPosicion")]
        public int VGPosicion { get; set; }

        [JsonProperty("VGManguera")]
        public int VGManguera { get; set; }

        [JsonProperty("VGTipoCombustible")]
        public string VGTipoCombustible { get; set; }

        [JsonProperty("VGDineroTanqueado")]
        public double VGDineroTanqueado { get; set; }

        [JsonProperty("VGMetrosCubicosTanqueados")]
        public double VGMetrosCubicosTanqueados { get; set; }

        [JsonProperty("VGPrecioMetroCubico")]
        public double VGPrecioMetroCubico { get; set; }

        [JsonProperty("VGNumeroTarjeta")]
        public string VGNumeroTarjeta { get; set; }

        [JsonProperty("VGConsecutivoTarjeta")]
        public string VGConsecutivoTarjeta { get; set; }

        [JsonProperty("VGTiempoTanqueo")]
        public string VGTiempoTanqueo { get; set; }

        [JsonProperty("VGIdEnergia")]
        public string VGIdEnergia { get; set; }

        [JsonProperty("VGPuntosObtenidos")]
        public string VGPuntosObtenidos { get; set; }

        [JsonProperty("VGEstacion")]
        public string VGEstacion { get; set; }

        [JsonProperty("Usuario")]
        public string Usuario { get; set; }

        /// <summary>
        /// The login pair is sent inside the same body as the sale data, not in headers.
        /// </summary>
        [JsonProperty("Contrasena")]
        public string Contrasena { get; set; }
    }
}
