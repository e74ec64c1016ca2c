using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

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

        /// <summary>La resolucion con ese id; sin fila, una resolucion vacia.</summary>
        public ResolucionFacturacion TraerResolucionFacturacion(int pIdResolucionFacturacion)
        {
            DataTable vlResolucionTable = new ResolucionFacturacionDA().TraerResolucionFacturacion(pIdResolucionFacturacion);
            return vlResolucionTable.Rows.Count > 0 ? LeerResolucion(vlResolucionTable.Rows[0]) : new ResolucionFacturacion();
        }

        /// <summary>Resolucion POS (sin clave tecnica). Devuelve el id, -1 numero de documento repetido, 0 error.</summary>
        public int InsertarResolucionfacturacion(ResolucionFacturacion pResolucion, int pIdUsuario)
        {
            pResolucion.ClaveTecnica = null;
            return new ResolucionFacturacionDA().InsertarResolucionFacturacion(pResolucion, pIdUsuario);
        }

        public int InsertarResolucionfacturacionElectronica(ResolucionFacturacion pResolucion, int pIdUsuario)
        {
            return new ResolucionFacturacionDA().InsertarResolucionFacturacion(pResolucion, pIdUsuario);
        }

        public int InsertarResolucionfacturacionContingencia(ResolucionFacturacion pResolucion, int pIdUsuario)
        {
            return new ResolucionFacturacionDA().InsertarResolucionFacturacion(pResolucion, pIdUsuario);
        }

        /// <summary>Pasa la resolucion a POS (sin clave tecnica). Devuelve el id, -1 numero de documento repetido, 0 error.</summary>
        public int ActualizarResolucionFacturacion(ResolucionFacturacion pResolucion)
        {
            pResolucion.ClaveTecnica = null;
            return new ResolucionFacturacionDA().ActualizarResolucionFacturacion(pResolucion, true);
        }

        /// <summary>Electronica: guarda la clave tecnica que trae pResolucion; sin ella conserva la guardada.</summary>
        public int ActualizarResolucionFacturacionElectronica(ResolucionFacturacion pResolucion)
        {
            return new ResolucionFacturacionDA().ActualizarResolucionFacturacion(pResolucion, false);
        }

        public int ActualizarResolucionFacturacionContingencia(ResolucionFacturacion pResolucion)
        {
            return new ResolucionFacturacionDA().ActualizarResolucionFacturacion(pResolucion, false);
        }

        /// <summary>Facturas de la resolucion (ventas con recibo en su rango), la mas reciente primero; pFactura -1 = todas.</summary>
        public List<FacturaPOSModel> TraerFacturas(int pIdResolucion, int pFactura)
        {
            return LeerFacturas<FacturaPOSModel>(pIdResolucion, pFactura);
        }

        /// <summary>La factura; si no existe, una factura vacia (no anulada).</summary>
        public FacturaPOSModel traerFactura(int pIdResolucion, int pFactura)
        {
            List<FacturaPOSModel> vlFacturas = TraerFacturas(pIdResolucion, pFactura);
            return vlFacturas.Count > 0 ? vlFacturas[0] : new FacturaPOSModel();
        }

        /// <summary>Anula la factura con su motivo (obligatorio); false si no existe, ya esta anulada o no hay motivo.</summary>
        public bool anularFactura(int pIdResolucion, int pFactura, string pMotivo, int pIdUsuario)
        {
            if (string.IsNullOrWhiteSpace(pMotivo))
                return false;
            return new ResolucionFacturacionDA().AnularFactura(pIdResolucion, pFactura, pMotivo.Trim(), pIdUsuario);
        }

        /// <summary>
        /// Nota debito por pMonto (numero mayor que 0, punto decimal) con el concepto pTipoNota; false si el
        /// monto no es valido o la factura no existe o esta anulada.
        /// </summary>
        public bool CrearNotaDebito(int pIdResolucion, int pFactura, string pMonto, string pTipoNota, int pIdUsuario)
        {
            decimal vlMonto;
            if (!decimal.TryParse(pMonto, NumberStyles.Number, CultureInfo.InvariantCulture, out vlMonto) || vlMonto <= 0 || string.IsNullOrEmpty(pTipoNota))
                return false;
            return new ResolucionFacturacionDA().InsertarNotaDebito(pIdResolucion, pFactura, vlMonto, pTipoNota, pIdUsuario);
        }

        internal static List<T> LeerFacturas<T>(int pIdResolucion, int pFactura) where T : FacturaVentaModel, new()
        {
            List<T> vlFacturas = new List<T>();
            foreach (DataRow vlRow in new ResolucionFacturacionDA().TraerFacturas(pIdResolucion, pFactura).Rows)
            {
                T vlFactura = new T();
                vlFactura.IdResolucion = Convert.ToInt32(vlRow["IdResolucion"]);
                vlFactura.Factura = Convert.ToInt32(vlRow["Factura"]);
                vlFactura.IdVenta = Convert.ToInt32(vlRow["IdVenta"]);
                vlFactura.Fecha = Convert.ToDateTime(vlRow["Fecha"]);
                vlFactura.Placa = Convert.ToString(vlRow["Placa"]);
                vlFactura.Valor = Convert.ToDecimal(vlRow["Valor"]);
                vlFactura.Anulada = Convert.ToBoolean(vlRow["Anulada"]);
                vlFactura.Motivo = Convert.ToString(vlRow["Motivo"]);
                vlFacturas.Add(vlFactura);
            }
            return vlFacturas;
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
