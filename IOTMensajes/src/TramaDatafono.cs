using System;
using System.Globalization;

namespace IOTMensajes
{
    /// <summary>
    /// Lectura y escritura de los campos separados por coma que intercambian los datáfonos
    /// (Redeban y Credibanco). Los números viajan con punto decimal.
    /// </summary>
    internal static class TramaDatafono
    {
        internal static string[] Campos(string trama)
        {
            return (trama ?? "").Split(',');
        }

        internal static string Texto(string[] campos, int posicion)
        {
            return posicion < campos.Length ? campos[posicion].Trim() : "";
        }

        /// <summary>Campo entero; 0 si falta o no es un número.</summary>
        internal static int Entero(string[] campos, int posicion)
        {
            int valor;
            int.TryParse(Texto(campos, posicion), NumberStyles.Integer, CultureInfo.InvariantCulture, out valor);
            return valor;
        }

        /// <summary>Campo decimal; 0 si falta o no es un número.</summary>
        internal static decimal Decimal(string[] campos, int posicion)
        {
            decimal valor;
            decimal.TryParse(Texto(campos, posicion), NumberStyles.Number, CultureInfo.InvariantCulture, out valor);
            return valor;
        }

        internal static string Numero(decimal valor)
        {
            return valor.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }
}
