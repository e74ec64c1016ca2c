/*
 * Business layer for a station's shop warehouses and their product stock. Each operation creates a
 * BodegaDA, makes one data call, and either maps DataRows to entity lists or turns an affected-row
 * count into a bool. Stock changes share AjustarStock, which sends a signed quantity so one data
 * call serves both increase and decrease and turns any exception into result -3.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Bodegas de tienda de la estacion y existencias de los productos de tienda en cada bodega.
    /// Resultado de los ajustes: 0 hecho, -1 incumple minimo/maximo de la bodega principal, -2 de otra bodega, -3 error.
    /// </summary>
    public class BodegaBL
    {
        public List<BodegaCanasta> TraerBodegasCanasta(int idEstacion)
        {
            List<BodegaCanasta> lista = new List<BodegaCanasta>();
            // Columns are read by name; a DBNull in a numeric, boolean or date column makes
            // Convert throw, while Nombre uses ToString and becomes an empty string.
            foreach (DataRow fila in new BodegaDA().TraerBodegasCanasta(idEstacion).Rows)
                lista.Add(new BodegaCanasta
                {
                    IdBodega = Convert.ToInt32(fila["IdBodega"]),
                    IdEstacion = Convert.ToInt32(fila["IdEstacion"]),
                    NumIsla = Convert.ToInt32(fila["NumIsla"]),
                    Nombre = fila["Nombre"].ToString(),
                    Activo = Convert.ToBoolean(fila["Activo"]),
                    InvGlobal = Convert.ToBoolean(fila["InvGlobal"]),
                    Principal = Convert.ToBoolean(fila["Principal"]),
                    FechaActualizacion = Convert.ToDateTime(fila["FechaActualizacion"])
                });
            // An empty table yields an empty list.
            return lista;
        }

        /// <summary>Id nuevo, -1 nombre repetido en la estacion.</summary>
        public int InsertarBodegaCanasta(BodegaCanasta bodega)
        {
            // The data layer value is passed through unchanged, so -1 must be checked before it is
            // used as an id.
            return new BodegaDA().InsertarBodegaCanasta(bodega);
        }

        public bool ActualizarBodegaCanasta(BodegaCanasta bodega)
        {
            // Any positive affected-row count is success; 0 gives false.
            return new BodegaDA().ActualizarBodegaCanasta(bodega) > 0;
        }

        public List<ProductoBodegaModel> TraerBodegasPorProducto(int idProductoCanastilla, int idEstacion)
        {
            List<ProductoBodegaModel> lista = new List<ProductoBodegaModel>();
            // Each row becomes the product's minimum, maximum and current stock in one bodega, all
            // read as int.
            foreach (DataRow fila in new BodegaDA().TraerBodegasPorProducto(idProductoCanastilla, idEstacion).Rows)
                lista.Add(new ProductoBodegaModel
                {
                    IdBodega = Convert.ToInt32(fila["IdBodega"]),
                    IdProductoCanastilla = Convert.ToInt32(fila["IdProductoCanastilla"]),
                    StockMinimo = Convert.ToInt32(fila["StockMinimo"]),
                    StockMaximo = Convert.ToInt32(fila["StockMaximo"]),
                    StockActual = Convert.ToInt32(fila["StockActual"]),
                    Activo = Convert.ToBoolean(fila["Activo"])
                });
            return lista;
        }

        /// <summary>Crea o actualiza limites y estado del producto en la bodega.</summary>
        public bool InsertarProductoBodega(ProductoBodegaModel productoBodega)
        {
            // Any positive affected-row count is success; 0 gives false.
            return new BodegaDA().InsertarProductoBodega(productoBodega) > 0;
        }

        public List<ProductoBodegaTablaModel> TraerProductosBodega(int idBodega)
        {
            List<ProductoBodegaTablaModel> lista = new List<ProductoBodegaTablaModel>();
            // Each row becomes one product of the bodega with its name, limits, current stock and
            // active flag.
            foreach (DataRow fila in new BodegaDA().TraerProductosBodega(idBodega).Rows)
                lista.Add(new ProductoBodegaTablaModel
                {
                    IdProducto = Convert.ToInt32(fila["IdProducto"]),
                    IdBodega = Convert.ToInt32(fila["IdBodega"]),
                    Nombre = fila["Nombre"].ToString(),
                    StockMinimo = Convert.ToInt32(fila["StockMinimo"]),
                    StockMaximo = Convert.ToInt32(fila["StockMaximo"]),
                    Activo = Convert.ToBoolean(fila["Activo"]),
                    StockActual = Convert.ToInt32(fila["StockActual"])
                });
            return lista;
        }

        /// <summary>Suma cantidad a la existencia; false si fallo (resultado -3).</summary>
        public bool AumentarStockBodega(int idBodega, int idProducto, int cantidad, int idUsuario, string tipo, out int resultado)
        {
            // Returns true whenever the data call does not throw, even with resultado -1 or -2;
            // for example, a raise past the principal bodega's maximum gives true with resultado
            // -1, so callers must check resultado, not just the bool.
            return AjustarStock(idBodega, idProducto, cantidad, idUsuario, tipo, out resultado);
        }

        /// <summary>Resta cantidad de la existencia; false si fallo (resultado -3).</summary>
        public bool DisminuirStockBodega(int idBodega, int idProducto, int cantidad, int idUsuario, string tipo, out int resultado)
        {
            // Negates cantidad, so removing 5 sends -5; a negative cantidad here adds stock, and
            // int.MinValue negates to itself.
            return AjustarStock(idBodega, idProducto, -cantidad, idUsuario, tipo, out resultado);
        }

        /// <summary>
        /// Shared path for both directions; cantidad arrives already signed, e.g. +10 to add or -10
        /// to remove.
        /// </summary>
        private static bool AjustarStock(int idBodega, int idProducto, int cantidad, int idUsuario, string tipo, out int resultado)
        {
            try
            {
                // The data layer's code (0, -1 or -2) is passed out as is.
                resultado = new BodegaDA().AjustarStockBodega(idBodega, idProducto, cantidad, idUsuario, tipo);
                return true;
            }
            catch (Exception)
            {
                // Every exception type, including one from creating BodegaDA, lands here; the out
                // parameter must be set on this path too, and the exception details are dropped.
                resultado = -3;
                return false;
            }
        }
    }
}
