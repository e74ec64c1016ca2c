using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Encripcion
{
    /// <summary>
    /// Serializacion JSON con DataContractJsonSerializer: respeta [DataContract]/[DataMember] y,
    /// en clases sin atributos, toma todas las propiedades publicas. Fechas en el formato
    /// "\/Date(ms+zona)\/" y Guid como texto, igual que los servicios WCF.
    /// </summary>
    public static class JsonService
    {
        public static string SerializeJSon<T>(T objeto)
        {
            DataContractJsonSerializer serializador = new DataContractJsonSerializer(typeof(T));
            using (MemoryStream ms = new MemoryStream())
            {
                serializador.WriteObject(ms, objeto);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T DeserializeJSon<T>(string json)
        {
            DataContractJsonSerializer serializador = new DataContractJsonSerializer(typeof(T));
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (T)serializador.ReadObject(ms);
            }
        }
    }
}
