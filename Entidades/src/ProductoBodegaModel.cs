using System;

namespace Entidades
{
    /// <summary>Limites y existencia de un producto de tienda en una bodega.</summary>
    public class ProductoBodegaModel
    {
        public int IdBodega { get; set; }
        public int IdProductoCanastilla { get; set; }
        public int StockMinimo { get; set; }
        public int StockMaximo { get; set; }
        public int StockActual { get; set; }
        public bool Activo { get; set; }
        public DateTime FechaActualizacion { get; set; }
        public int IdUsuario { get; set; }
        public string TipoActualizacion { get; set; }
    }
}
