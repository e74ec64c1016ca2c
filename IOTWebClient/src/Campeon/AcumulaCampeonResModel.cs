/*
 * Holds the reply to a sale post as parsed by JsonService.DeserializeJSon. Its point counts are
 * integers, while the customer reply carries them as a string.
 */
using Newtonsoft.Json;

namespace IOTWebClient.Campeon
{
    public class AcumulaCampeonResModel
    {
        [JsonProperty("success")]
        public bool success { get; set; }
        [JsonProperty("message")]
        public string message { get; set; }
        [JsonProperty("msgnum")]
        public string msgnum { get; set; }
        [JsonProperty("puntosventa")]
        public int puntosventa { get; set; }
        [JsonProperty("puntosdisponibles")]
        public int puntosdisponibles { get; set; }
    }
}
