using System;

namespace Entidades
{
    /// <summary>Fila de la lista de productos de una bodega.</summary>
    public class ProductoBodegaTablaModel
    {
        public int IdProducto { get; set; }
        public int IdBodega { get; set; }
        public string Nombre { get; set; }
        public int StockMinimo { get; set; }
        public int StockMaximo { get; set; }
        public bool Activo { get; set; }
        public int StockActual { get; set; }
    }
}
