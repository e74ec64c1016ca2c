/*
 * Request body for validarCliente's card lookup. JsonProperty maps the lower-case properties to
 * the capitalised keys the endpoint reads.
 */
using Newtonsoft.Json;

namespace IOTWebClient.Campeon
{
    public class ClienteCampeonModel
    {
        [JsonProperty("Controller")]
        public string controller { get; set; }
        [JsonProperty("ClienteTarjeta")]
        public string clienteTarjeta { get; set; }
        [JsonProperty("Usuario")]
        public string usuario { get; set; }
        [JsonProperty("Contrasena")]
        public string contrasena { get; set; }
    }
}
