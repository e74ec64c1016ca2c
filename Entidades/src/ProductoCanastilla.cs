/*
 * Plain data holder for a station owner's shop product: its category, codes, name, description,
 * image, price, tax and flags for inventory control and active state.
 */
using System;

namespace Entidades
{
    public class ProductoCanastilla
    {
        public int IdProducto { get; set; }
        public int IdPropietarioEDS { get; set; }
        public int IdCategoriaProducto { get; set; }
        public string NombreCategoriaProducto { get; set; }
        public int Cantidad { get; set; }
        public string CodigoBarras { get; set; }
        public string CodigoSistema { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string Imagen { get; set; }
        /// <summary>
        /// Precio and Impuesto are decimal, so money values keep exact base-10 digits.
        /// </summary>
        public decimal Precio { get; set; }
        public decimal Impuesto { get; set; }
        public bool ControlInventario { get; set; }
        public bool Activo { get; set; }
    }
}
