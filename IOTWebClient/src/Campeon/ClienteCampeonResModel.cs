/*
 * Holds the reply to a card lookup. When the call fails, validarCliente builds one itself with
 * success false, the exception text in message, and "0" or empty strings elsewhere, so callers
 * always get an object.
 */
using Newtonsoft.Json;

namespace IOTWebClient.Campeon
{
    public class ClienteCampeonResModel
    {
        [JsonProperty("success")]
        public bool success { get; set; }
        [JsonProperty("message")]
        public string message { get; set; }
        [JsonProperty("msgnum")]
        public string msgnum { get; set; }
        /// <summary>
        /// Points are kept as text here, so callers must parse them before doing arithmetic.
        /// </summary>
        [JsonProperty("puntosdisponibles")]
        public string puntosdisponibles { get; set; }
        [JsonProperty("codigobarras")]
        public string codigobarras { get; set; }
        [JsonProperty("ClienteNombre")]
        public string ClienteNombre { get; set; }
        [JsonProperty("ClienteApellido")]
        public string ClienteApellido { get; set; }
    }
}
