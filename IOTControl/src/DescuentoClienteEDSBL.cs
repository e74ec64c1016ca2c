/*
 * Maps customer discount rows from DescuentoClienteEDSDA into DescuentoClienteEDS objects, and
 * passes new or changed discounts back to it. The single lookup returns an empty discount rather
 * than null, and the update reports only whether a row changed.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Descuentos de los clientes de flota (porcentaje o valor en dinero, con fecha de finalizacion).
    /// </summary>
    public class DescuentoClienteEDSBL
    {
        /// <summary>El descuento; sin fila, un DescuentoClienteEDS vacio.</summary>
        public DescuentoClienteEDS TraerDescuentoClienteEDS(int pIdDescuentoClienteEDS)
        {
            DataTable vlTabla = new DescuentoClienteEDSDA().TraerDescuentoClienteEDS(pIdDescuentoClienteEDS);
            return vlTabla.Rows.Count > 0 ? CrearDescuento(vlTabla.Rows[0]) : new DescuentoClienteEDS();
        }

        public List<DescuentoClienteEDS> TraerDescuentosClienteEDS(int pIdClienteEDS)
        {
            List<DescuentoClienteEDS> vlDescuentos = new List<DescuentoClienteEDS>();
            foreach (DataRow vlRow in new DescuentoClienteEDSDA().TraerDescuentosClienteEDS(pIdClienteEDS).Rows)
            {
                vlDescuentos.Add(CrearDescuento(vlRow));
            }
            return vlDescuentos;
        }

        /// <summary>Id del descuento nuevo.</summary>
        public int InsertarDescuentoClienteEDS(DescuentoClienteEDS pDescuento)
        {
            // FechaCreacion and IdDescuentoClienteEDS are not sent, and the data layer's value is
            // returned as the new id without any check here.
            return new DescuentoClienteEDSDA().InsertarDescuentoClienteEDS(pDescuento.IdClienteEDS, pDescuento.Valor, pDescuento.EsPorcentaje,
                pDescuento.FechaFinalizacion, pDescuento.Activo);
        }

        public bool ActualizarDescuentoClienteEDS(DescuentoClienteEDS pDescuento)
        {
            // True when the data layer reports at least one row; a zero result, as for an unknown
            // id, gives false.
            return new DescuentoClienteEDSDA().ActualizarDescuentoClienteEDS(pDescuento.IdDescuentoClienteEDS, pDescuento.Valor, pDescuento.EsPorcentaje,
                pDescuento.FechaFinalizacion, pDescuento.Activo) > 0;
        }

        private static DescuentoClienteEDS CrearDescuento(DataRow pRow)
        {
            DescuentoClienteEDS vlDescuento = new DescuentoClienteEDS();
            vlDescuento.IdDescuentoClienteEDS = Convert.ToInt32(pRow["IdDescuentoClienteEDS"]);
            vlDescuento.IdClienteEDS = Convert.ToInt32(pRow["IdClienteEDS"]);
            vlDescuento.Valor = Convert.ToDecimal(pRow["Valor"]);
            vlDescuento.EsPorcentaje = Convert.ToBoolean(pRow["EsPorcentaje"]);
            vlDescuento.FechaCreacion = Convert.ToDateTime(pRow["FechaCreacion"]);
            // A null end date is read as DateTime.MinValue, so callers test for MinValue instead
            // of null; FechaCreacion, by contrast, must hold a value.
            vlDescuento.FechaFinalizacion = pRow["FechaFinalizacion"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(pRow["FechaFinalizacion"]);
            vlDescuento.Activo = Convert.ToBoolean(pRow["Activo"]);
            return vlDescuento;
        }
    }
}
