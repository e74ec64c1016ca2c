/*
 * Builds a fleet vehicle's consumption restriction from RestriccionVehiculoDA rows: first the
 * header for an owner and plate, then the allowed days, stations and product families for that
 * restriction's id. The header has to be read first, because its IdRestriccionVehiculo is the key
 * the three list methods take. No state is kept between calls; each method creates its own
 * RestriccionVehiculoDA and copies columns into new entities.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Restricciones de consumo de los vehiculos de flota: visitas y valores por dia, semana y mes, y
    /// los dias (1 domingo ... 7 sabado), estaciones y familias de producto permitidos.
    /// </summary>
    public class RestriccionVehiculoBL
    {
        /// <summary>La restriccion del vehiculo; sin restriccion, una con IdRestriccionVehiculo 0 y todo en cero.</summary>
        public RestriccionVehiculo TraerRestriccionVehiculo(int pIdPropietarioEDS, string pPlaca)
        {
            // Owner and plate are set before the query, so a vehicle with no restriction row still
            // comes back carrying the key it was looked up by.
            RestriccionVehiculo vlRestriccion = new RestriccionVehiculo();
            vlRestriccion.IdPropietarioEDS = pIdPropietarioEDS;
            vlRestriccion.Placa = pPlaca;
            DataTable vlTabla = new RestriccionVehiculoDA().TraerRestriccionVehiculo(pIdPropietarioEDS, pPlaca);
            // Only the first row is read; with none, every other field keeps the value the new
            // RestriccionVehiculo was built with.
            if (vlTabla.Rows.Count > 0)
            {
                DataRow vlRow = vlTabla.Rows[0];
                // Convert.ToInt32, ToBoolean and ToDecimal throw InvalidCastException on a DBNull
                // column, so none of these columns may be NULL.
                vlRestriccion.IdRestriccionVehiculo = Convert.ToInt32(vlRow["IdRestriccionVehiculo"]);
                vlRestriccion.Activa = Convert.ToBoolean(vlRow["Activa"]);
                vlRestriccion.PorVolumen = Convert.ToBoolean(vlRow["PorVolumen"]);
                vlRestriccion.VisitasDia = Convert.ToInt32(vlRow["VisitasDia"]);
                vlRestriccion.VisitasSemana = Convert.ToInt32(vlRow["VisitasSemana"]);
                vlRestriccion.VisitasMes = Convert.ToInt32(vlRow["VisitasMes"]);
                vlRestriccion.ValorVisita = Convert.ToDecimal(vlRow["ValorVisita"]);
                vlRestriccion.ValorSemana = Convert.ToDecimal(vlRow["ValorSemana"]);
                vlRestriccion.ValorMes = Convert.ToDecimal(vlRow["ValorMes"]);
            }
            return vlRestriccion;
        }

        public List<RestriccionDia> TraerRestriccionesDia(int pIdRestriccionVehiculo)
        {
            List<RestriccionDia> vlLista = new List<RestriccionDia>();
            foreach (DataRow vlRow in new RestriccionVehiculoDA().TraerRestriccionesDia(pIdRestriccionVehiculo).Rows)
            {
                // The id comes from the argument, not from the row; Dia is the only column read.
                vlLista.Add(new RestriccionDia { IdRestriccionVehiculo = pIdRestriccionVehiculo, Dia = Convert.ToInt32(vlRow["Dia"]) });
            }
            return vlLista;
        }

        public List<RestriccionEstacion> TraerRestriccionesEstacion(int pIdRestriccionVehiculo)
        {
            List<RestriccionEstacion> vlLista = new List<RestriccionEstacion>();
            foreach (DataRow vlRow in new RestriccionVehiculoDA().TraerRestriccionesEstacion(pIdRestriccionVehiculo).Rows)
            {
                vlLista.Add(new RestriccionEstacion { IdRestriccionVehiculo = pIdRestriccionVehiculo, IdEstacion = Convert.ToInt32(vlRow["IdEstacion"]) });
            }
            return vlLista;
        }

        public List<RestriccionFamiliaProducto> TraerRestriccionesFamiliaProducto(int pIdRestriccionVehiculo)
        {
            List<RestriccionFamiliaProducto> vlLista = new List<RestriccionFamiliaProducto>();
            foreach (DataRow vlRow in new RestriccionVehiculoDA().TraerRestriccionesFamiliaProducto(pIdRestriccionVehiculo).Rows)
            {
                // ToString keeps the family id as text, and a DBNull column becomes an empty
                // string instead of throwing.
                vlLista.Add(new RestriccionFamiliaProducto { IdRestriccionVehiculo = pIdRestriccionVehiculo, IdFamiliaProducto = vlRow["IdFamiliaProducto"].ToString() });
            }
            return vlLista;
        }
    }
}
