/*
 * Reads fuel product data through ProductoDA: a grade's product code in an external system, the
 * products in a station's tanks, the full product list and the price levels. The list methods map
 * DataTable rows into entity objects and return an empty list when no rows come back. The code
 * lookup instead returns an object whose code keeps its default.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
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
            // Only the first row is read; any further rows for the same grade and system are
            // ignored.
            if (vlTabla.Rows.Count > 0)
            {
                // The code column is converted to int, so it must hold a numeric value.
                vlProductoTipoSistema.codigoProductoSistema = Convert.ToInt32(vlTabla.Rows[0]["CodigoProductoSistema"]);
            }
            return vlProductoTipoSistema;
        }

        /// <summary>Productos de los tanques de la estacion, por nombre.</summary>
        public List<Producto> TraerProductosEDS(int pIdEstacion)
        {
            List<Producto> vlProductos = new List<Producto>();
            foreach (DataRow vlRow in new ProductoDA().TraerProductosEDS(pIdEstacion).Rows)
            {
                // Convert.ToString turns a NULL name into an empty string, whereas the IdProducto
                // conversion needs a non-null value.
                vlProductos.Add(new Producto { idProducto = Convert.ToInt32(vlRow["IdProducto"]), nombreProducto = Convert.ToString(vlRow["NombreProducto"]) });
            }
            return vlProductos;
        }

        public List<Producto> traerProductos()
        {
            List<Producto> vlLista = new List<Producto>();
            foreach (DataRow vlRow in new ProductoDA().traerProductos().Rows)
            {
                Producto vlProducto = new Producto();
                vlProducto.idProducto = Convert.ToInt32(vlRow["IdProducto"]);
                vlProducto.nombreProducto = vlRow["NombreProducto"].ToString();
                // The family id is kept as a string, the same type PrecioProductoProgramado uses
                // for IdFamiliaProducto.
                vlProducto.idFamiliaProducto = vlRow["IdFamiliaProducto"].ToString();
                vlLista.Add(vlProducto);
            }
            return vlLista;
        }

        public List<NivelPrecio> traerNivelesPrecio()
        {
            List<NivelPrecio> vlLista = new List<NivelPrecio>();
            foreach (DataRow vlRow in new ProductoDA().traerNivelesPrecio().Rows)
            {
                NivelPrecio vlNivel = new NivelPrecio();
                vlNivel.idNivelPrecio = Convert.ToInt32(vlRow["IdNivelPrecio"]);
                vlNivel.nivelPrecio = vlRow["NivelPrecio"].ToString();
                vlLista.Add(vlNivel);
            }
            return vlLista;
        }
    }
}
