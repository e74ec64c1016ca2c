/*
 * Loads, inserts and updates a station's custom receipt header and footer through
 * ParametrosReciboDA. The read returns an object for the requested station even when no row
 * exists, with both texts left empty.
 */
using Entidades;
using IOTData;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Encabezado y pie de pagina personalizados de los recibos de la estacion ("" = texto predeterminado).
    /// </summary>
    public class ParametrosReciboBL
    {
        public ParametrosRecibo TraerParametrosRecibo(int pIdEstacion)
        {
            ParametrosRecibo vlParametros = new ParametrosRecibo();
            vlParametros.IdEstacion = pIdEstacion;
            // These empty strings are the defaults kept when the station has no row. The summary
            // defines an empty string as the default receipt text.
            vlParametros.Encabezado = "";
            vlParametros.PieDePagina = "";
            DataTable vlTabla = new ParametrosReciboDA().TraerParametrosRecibo(pIdEstacion);
            if (vlTabla.Rows.Count > 0)
            {
                vlParametros.Encabezado = vlTabla.Rows[0]["Encabezado"].ToString();
                vlParametros.PieDePagina = vlTabla.Rows[0]["PieDePagina"].ToString();
            }
            return vlParametros;
        }

        /// <summary>1 guardado, -1 la estacion ya tiene textos personalizados.</summary>
        public int InsertarParametrosRecibo(ParametrosRecibo pParametros)
        {
            // A positive row count becomes 1 and anything else becomes -1. Update, by contrast,
            // returns the data layer's raw count.
            return new ParametrosReciboDA().InsertarParametrosRecibo(pParametros.IdEstacion, pParametros.Encabezado, pParametros.PieDePagina) > 0 ? 1 : -1;
        }

        public int ActualizarParametrosRecibo(ParametrosRecibo pParametros)
        {
            return new ParametrosReciboDA().ActualizarParametrosRecibo(pParametros.IdEstacion, pParametros.Encabezado, pParametros.PieDePagina);
        }
    }
}
