/*
 * Validates and stores a station's scheduled fuel price changes, and lists the stored ones with
 * their family, price level, user, date and applied flag. Insert rejects incomplete input with -1
 * before PrecioProductoProgramadoDA is called. Otherwise it returns whatever the data layer
 * returns.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Cambios de precio programados de la estacion; EstacionBL.actualizarPreciosProductoProgramados los aplica
    /// a PrecioProducto cuando llega su fecha. Codigos: id nuevo, -1 error.
    /// </summary>
    public class PrecioProductoProgramadoBL
    {
        /// <summary>-1 sin producto, sin nivel o con precio no positivo.</summary>
        public int InsertarPrecioProductoProgramado(PrecioProductoProgramado pPrecio)
        {
            // Rejects a null or empty family id, the "-1" family id, a price level of 0 or less,
            // and a price of 0 or less. For example, Precio 0 or IdNivelPrecio 0 each returns -1
            // without touching the database.
            if (string.IsNullOrEmpty(pPrecio.IdFamiliaProducto) || pPrecio.IdFamiliaProducto == "-1" || pPrecio.IdNivelPrecio <= 0 || pPrecio.Precio <= 0)
            {
                return -1;
            }
            return new PrecioProductoProgramadoDA().InsertarPrecioProductoProgramado(pPrecio.IdEstacion, pPrecio.IdFamiliaProducto, pPrecio.IdNivelPrecio,
                pPrecio.Precio, pPrecio.FechaProgramacion, pPrecio.IdUsuario);
        }

        public List<PrecioProductoProgramado> TraerPreciosProductoProgramados(int pIdEstacion)
        {
            List<PrecioProductoProgramado> vlLista = new List<PrecioProductoProgramado>();
            foreach (DataRow vlRow in new PrecioProductoProgramadoDA().TraerPreciosProductoProgramados(pIdEstacion).Rows)
            {
                PrecioProductoProgramado vlPrecio = new PrecioProductoProgramado();
                vlPrecio.IdPrecioProgramado = Convert.ToInt32(vlRow["IdPrecioProgramado"]);
                vlPrecio.IdEstacion = Convert.ToInt32(vlRow["IdEstacion"]);
                vlPrecio.IdFamiliaProducto = vlRow["IdFamiliaProducto"].ToString();
                vlPrecio.FamiliaProducto = vlRow["FamiliaProducto"].ToString();
                vlPrecio.IdNivelPrecio = Convert.ToInt32(vlRow["IdNivelPrecio"]);
                // Only NivelPrecio falls back to 0 on NULL. The other numeric, date and boolean
                // columns are converted directly and must hold values.
                vlPrecio.NivelPrecio = vlRow["NivelPrecio"] == DBNull.Value ? 0 : Convert.ToInt32(vlRow["NivelPrecio"]);
                vlPrecio.IdUsuario = Convert.ToInt32(vlRow["IdUsuario"]);
                vlPrecio.Precio = Convert.ToDecimal(vlRow["Precio"]);
                vlPrecio.FechaProgramacion = Convert.ToDateTime(vlRow["FechaProgramacion"]);
                vlPrecio.Aplicado = Convert.ToBoolean(vlRow["Aplicado"]);
                vlLista.Add(vlPrecio);
            }
            return vlLista;
        }
    }
}
