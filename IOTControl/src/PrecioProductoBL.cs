using Entidades;
using System.Collections.Generic;

namespace IOTControl
{
    /// <summary>
    /// Precios actuales de los productos de la estacion.
    /// </summary>
    public class PrecioProductoBL
    {
        public List<PrecioProducto> TraerPrecioProductos(int pIdEstacion)
        {
            return new EstacionBL().traerPreciosProducto(pIdEstacion);
        }
    }
}
