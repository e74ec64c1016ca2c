using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Resoluciones de facturacion (DIAN) de la estacion.
    /// </summary>
    public class ResolucionFacturacionBL
    {
        public List<ResolucionFacturacion> TraerResolucionesFacturacion(int pIdEstacion)
        {
            ResolucionFacturacionDA vlResolucionDA = new ResolucionFacturacionDA();
            List<ResolucionFacturacion> vlResoluciones = new List<ResolucionFacturacion>();
            DataTable vlResolucionTable = vlResolucionDA.TraerResolucionesFacturacion(pIdEstacion);
            foreach (DataRow vlRow in vlResolucionTable.Rows)
            {
                vlResoluciones.Add(LeerResolucion(vlRow));
            }
            return vlResoluciones;
        }

        private ResolucionFacturacion LeerResolucion(DataRow pRow)
        {
            ResolucionFacturacion vlResolucion = new ResolucionFacturacion();
            vlResolucion.IdResolucionFacturacion = Convert.ToInt32(pRow["IdResolucionFacturacion"]);
            vlResolucion.IdEstacion = Convert.ToInt32(pRow["IdEstacion"]);
            vlResolucion.NumeroDocumento = Convert.ToString(pRow["NumeroDocumento"]);
            vlResolucion.Prefijo = Convert.ToString(pRow["Prefijo"]);
            vlResolucion.FechaInicio = Convert.ToDateTime(pRow["FechaInicio"]);
            vlResolucion.FechaFin = Convert.ToDateTime(pRow["FechaFin"]);
            vlResolucion.RangoInicial = Convert.ToInt32(pRow["RangoInicial"]);
            vlResolucion.RangoFinal = Convert.ToInt32(pRow["RangoFinal"]);
            vlResolucion.Activa = Convert.ToBoolean(pRow["Activa"]);
            vlResolucion.DiasAlerta = Convert.ToInt32(pRow["DiasAlerta"]);
            vlResolucion.FacturasAlerta = Convert.ToInt32(pRow["FacturasAlerta"]);
            vlResolucion.ClaveTecnica = pRow["ClaveTecnica"] == DBNull.Value ? null : Convert.ToString(pRow["ClaveTecnica"]);
            vlResolucion.TipoResolucion = Convert.ToString(pRow["TipoResolucion"]);
            vlResolucion.TipoFactura = Convert.ToString(pRow["TipoFactura"]);
            return vlResolucion;
        }
    }
}
