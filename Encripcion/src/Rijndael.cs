namespace Encripcion
{
    /// <summary>
    /// Cifrado de datos del cliente que se envian a Satelite: la clave del identificador
    /// (Encriptar) y el numero de documento para la fidelizacion (EncriptarIdCliente).
    /// AES-256 CBC, texto cifrado en Base64 (ver CifradoAes).
    /// appSettings: "ClaveRijndael"/"VectorRijndael" para Encriptar y
    /// "ClaveRijndaelIdCliente"/"VectorRijndaelIdCliente" para EncriptarIdCliente.
    /// Valores de desarrollo si faltan: "iot-satelite-clave-desarrollo"/"iot-satelite-vector-desarrollo" y
    /// "iot-idcliente-clave-desarrollo"/"iot-idcliente-vector-desarrollo".
    /// </summary>
    public class Rijndael
    {
        public string Encriptar(string texto)
        {
            return CifradoAes.Cifrar(texto,
                CifradoAes.LeerConfiguracion("ClaveRijndael", "iot-satelite-clave-desarrollo"),
                CifradoAes.LeerConfiguracion("VectorRijndael", "iot-satelite-vector-desarrollo"));
        }

        public string EncriptarIdCliente(string idCliente)
        {
            return CifradoAes.Cifrar(idCliente,
                CifradoAes.LeerConfiguracion("ClaveRijndaelIdCliente", "iot-idcliente-clave-desarrollo"),
                CifradoAes.LeerConfiguracion("VectorRijndaelIdCliente", "iot-idcliente-vector-desarrollo"));
        }
    }
}
