using System;

namespace Entidades
{
    /// <summary>Producto de tienda como texto, en el orden de las columnas del archivo de cargue.</summary>
    public class ProductoCanastaModel
    {
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public string CodigoBarras { get; set; }
        public string CodigoSistema { get; set; }
        public string Precio { get; set; }
        public string Impuesto { get; set; }
    }
}
