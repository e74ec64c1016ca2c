/*
 * A price change scheduled for FechaProgramacion by IdUsuario for one family and level; Aplicado
 * records whether it has been applied.
 */
using System;

namespace Entidades
{
    public class PrecioProductoProgramado
    {
        public int IdPrecioProgramado { get; set; }
        public int IdEstacion { get; set; }
        public string IdFamiliaProducto { get; set; }
        public string FamiliaProducto { get; set; }
        public int IdNivelPrecio { get; set; }
        /// <summary>
        /// An int here, while NivelPrecio.nivelPrecio is a string.
        /// </summary>
        public int NivelPrecio { get; set; }
        public int IdUsuario { get; set; }
        public decimal Precio { get; set; }
        public DateTime FechaProgramacion { get; set; }
        public bool Aplicado { get; set; }
    }
}
