/*
 * These are properties only, with no logic: each string is null until set, and FechaAutorizacion
 * is DateTime.MinValue until set.
 */
using System;

namespace Entidades
{
    /// <summary>Autorizacion de venta a credito (tabla AutorizacionOnLine).</summary>
    public class AutorizacionOnLine
    {
        public int IdAutorizacionOnLine { get; set; }
        public DateTime FechaAutorizacion { get; set; }
        /// <summary>
        /// The system type is kept as a string code, not an int key.
        /// </summary>
        public string IdTipoSistema { get; set; }
        public string IdentificadorWeb { get; set; }
        public string Placa { get; set; }
        public string Nombre { get; set; }
        public string Mensaje { get; set; }
    }
}
