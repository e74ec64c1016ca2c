namespace Encripcion
{
    /// <summary>
    /// Cifrado de los identificadores y claves que envian las terminales de la estacion (SKY).
    /// AES-256 CBC, texto cifrado en Base64 (ver CifradoAes).
    /// appSettings: "ClaveRijndaelSKY" (clave) y "VectorRijndaelSKY" (vector).
    /// Valores de desarrollo si faltan: "iot-sky-clave-desarrollo" y "iot-sky-vector-desarrollo".
    /// Un texto nulo o vacio se devuelve igual.
    /// </summary>
    public class RijndaelSKY
    {
        private readonly string _clave = CifradoAes.LeerConfiguracion("ClaveRijndaelSKY", "iot-sky-clave-desarrollo");
        private readonly string _vector = CifradoAes.LeerConfiguracion("VectorRijndaelSKY", "iot-sky-vector-desarrollo");

        public string Encriptar(string texto)
        {
            return CifradoAes.Cifrar(texto, _clave, _vector);
        }

        public string DesEncriptar(string textoCifrado)
        {
            return CifradoAes.Descifrar(textoCifrado, _clave, _vector);
        }
    }
}
