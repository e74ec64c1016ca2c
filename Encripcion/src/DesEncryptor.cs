namespace Encripcion
{
    /// <summary>
    /// Cifrado AES-256 de las tramas JSON que viajan al integrador de Satelite (SOAP) y de las
    /// solicitudes FSSL que llegan cifradas. AES-256 CBC, texto cifrado en Base64 (ver CifradoAes).
    /// appSettings: "ClaveAES256" (clave) y "VectorAES256" (vector).
    /// Valores de desarrollo si faltan: "iot-aes256-clave-desarrollo" y "iot-aes256-vector-desarrollo".
    /// </summary>
    public class DesEncryptor
    {
        private readonly string _clave = CifradoAes.LeerConfiguracion("ClaveAES256", "iot-aes256-clave-desarrollo");
        private readonly string _vector = CifradoAes.LeerConfiguracion("VectorAES256", "iot-aes256-vector-desarrollo");

        public string EncryptAES256(string texto)
        {
            return CifradoAes.Cifrar(texto, _clave, _vector);
        }

        public string DecryptAES256(string textoCifrado)
        {
            return CifradoAes.Descifrar(textoCifrado, _clave, _vector);
        }
    }
}
