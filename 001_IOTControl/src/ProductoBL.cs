using Entidades;
using IOTData;
using System;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Productos de combustible.
    /// </summary>
    public class ProductoBL
    {
        /// <summary>
        /// Codigo del producto del grado en el sistema externo (MAOL, AGAS, SATE, TEXA...). Sin codigo
        /// registrado, codigoProductoSistema queda en 0.
        /// </summary>
        public ProductoTipoSistema traerProductoTipoSistema(int pIdGrado, string pIdTipoSistema)
        {
            ProductoDA vlProductoDA = new ProductoDA();
            ProductoTipoSistema vlProductoTipoSistema = new ProductoTipoSistema();
            DataTable vlTabla = vlProductoDA.traerProductoTipoSistema(pIdGrado, pIdTipoSistema);
            if (vlTabla.Rows.Count > 0)
            {
                vlProductoTipoSistema.codigoProductoSistema = Convert.ToInt32(vlTabla.Rows[0]["CodigoProductoSistema"]);
            }
            return vlProductoTipoSistema;
        }
    }
}
