using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace Encripcion
{
    /// <summary>
    /// AES (Rijndael, bloque de 128 bits) en modo CBC con relleno PKCS7, comun a RijndaelSKY,
    /// Rijndael y DesEncryptor. El texto claro se toma en UTF-8 y el cifrado se entrega en Base64.
    /// La llave de 256 bits es SHA-256 de la clave configurada y el vector de 128 bits son los
    /// primeros 16 bytes de SHA-256 del vector configurado. Clave y vector se leen de appSettings
    /// (cada clase nombra sus llaves); si faltan se usa el valor de desarrollo que da la clase.
    /// </summary>
    internal static class CifradoAes
    {
        public static string LeerConfiguracion(string llave, string valorDesarrollo)
        {
            string valor = ConfigurationManager.AppSettings[llave];
            return string.IsNullOrEmpty(valor) ? valorDesarrollo : valor;
        }

        public static string Cifrar(string texto, string clave, string vector)
        {
            if (string.IsNullOrEmpty(texto))
            {
                return texto;
            }
            using (Aes aes = CrearAes(clave, vector))
            using (ICryptoTransform cifrador = aes.CreateEncryptor())
            {
                byte[] datos = Encoding.UTF8.GetBytes(texto);
                return Convert.ToBase64String(cifrador.TransformFinalBlock(datos, 0, datos.Length));
            }
        }

        public static string Descifrar(string textoCifrado, string clave, string vector)
        {
            if (string.IsNullOrEmpty(textoCifrado))
            {
                return textoCifrado;
            }
            using (Aes aes = CrearAes(clave, vector))
            using (ICryptoTransform descifrador = aes.CreateDecryptor())
            {
                byte[] datos = Convert.FromBase64String(textoCifrado);
                return Encoding.UTF8.GetString(descifrador.TransformFinalBlock(datos, 0, datos.Length));
            }
        }

        private static Aes CrearAes(string clave, string vector)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(clave));
                byte[] iv = new byte[16];
                Array.Copy(sha.ComputeHash(Encoding.UTF8.GetBytes(vector)), iv, 16);
                aes.IV = iv;
            }
            return aes;
        }
    }
}
