/*
 * Turns the product-family table from ProductoDA into a list of FamiliaProducto objects, one per
 * row, keeping both the id and the name as text.
 */
using Entidades;
using IOTData;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Familias de producto (CORR, EXTRA, ACPM...): a ellas se asignan los precios.
    /// </summary>
    public class FamiliaProductoBL
    {
        public List<FamiliaProducto> traerFamiliasProducto()
        {
            List<FamiliaProducto> vlLista = new List<FamiliaProducto>();
            // An empty table gives an empty list, and ToString turns a DBNull value into an empty
            // string.
            foreach (DataRow vlRow in new ProductoDA().traerFamiliasProducto().Rows)
            {
                FamiliaProducto vlFamilia = new FamiliaProducto();
                vlFamilia.idFamiliaProducto = vlRow["IdFamiliaProducto"].ToString();
                vlFamilia.familiaProducto = vlRow["FamiliaProducto"].ToString();
                vlLista.Add(vlFamilia);
            }
            return vlLista;
        }
    }
}
