using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Cuentas de los clientes de flota y su saldo: lo que el credito local (CreditoBL, SKY) autoriza.
    /// </summary>
    public class CuentaClienteEDSBL
    {
        /// <summary>La cuenta; sin fila, una CuentaClienteEDS vacia.</summary>
        public CuentaClienteEDS TraerCuentaClienteEDS(int pIdCuentaCliente)
        {
            DataTable vlTabla = new CuentaClienteEDSDA().TraerCuentaClienteEDS(pIdCuentaCliente);
            return vlTabla.Rows.Count > 0 ? CrearCuenta(vlTabla.Rows[0]) : new CuentaClienteEDS();
        }

        public List<CuentaClienteEDS> TraerCuentasClienteEDS(int pIdClienteEDS)
        {
            List<CuentaClienteEDS> vlCuentas = new List<CuentaClienteEDS>();
            foreach (DataRow vlRow in new CuentaClienteEDSDA().TraerCuentasClienteEDS(pIdClienteEDS).Rows)
            {
                vlCuentas.Add(CrearCuenta(vlRow));
            }
            return vlCuentas;
        }

        /// <summary>Id de la cuenta nueva, -1 nombre repetido en el cliente. SaldoActual es el saldo inicial.</summary>
        public int InsertarCuentaClienteEDS(CuentaClienteEDS pCuenta)
        {
            return new CuentaClienteEDSDA().InsertarCuentaClienteEDS(pCuenta.IdClienteEDS, pCuenta.Nombre, pCuenta.IdTipoCuentaCliente, pCuenta.IdNivelPrecio,
                pCuenta.CentroCosto, pCuenta.CupoApertura, pCuenta.SaldoActual, pCuenta.FechaCreacion, pCuenta.FechaFinalizacion, pCuenta.Activo);
        }

        /// <summary>&gt;0 actualizada, 0 no existe, -1 nombre repetido en el cliente. Un saldo distinto queda como ajuste.</summary>
        public int ActualizarCuentaClienteEDS(CuentaClienteEDS pCuenta)
        {
            return new CuentaClienteEDSDA().ActualizarCuentaClienteEDS(pCuenta.IdCuentaCliente, pCuenta.IdClienteEDS, pCuenta.Nombre, pCuenta.IdTipoCuentaCliente,
                pCuenta.IdNivelPrecio, pCuenta.CentroCosto, pCuenta.CupoApertura, pCuenta.SaldoActual, pCuenta.FechaCreacion, pCuenta.FechaFinalizacion, pCuenta.Activo);
        }

        /// <summary>Recarga: suma pValor (mayor que 0) al saldo de la cuenta y deja el movimiento con la observacion y el usuario.</summary>
        public bool InsertarSaldoCuentaClienteEDS(int pIdCuentaCliente, decimal pValor, string pObservacion, int pIdUsuario)
        {
            if (pValor <= 0)
                return false;
            return new CuentaClienteEDSDA().InsertarSaldoCuentaClienteEDS(pIdCuentaCliente, pValor, pObservacion, pIdUsuario) > 0;
        }

        private static CuentaClienteEDS CrearCuenta(DataRow pRow)
        {
            CuentaClienteEDS vlCuenta = new CuentaClienteEDS();
            vlCuenta.IdCuentaCliente = Convert.ToInt32(pRow["IdCuentaCliente"]);
            vlCuenta.IdClienteEDS = Convert.ToInt32(pRow["IdClienteEDS"]);
            vlCuenta.Nombre = Convert.ToString(pRow["Nombre"]);
            vlCuenta.IdTipoCuentaCliente = Convert.ToString(pRow["IdTipoCuentaCliente"]);
            vlCuenta.IdNivelPrecio = Convert.ToInt32(pRow["IdNivelPrecio"]);
            vlCuenta.CentroCosto = Convert.ToString(pRow["CentroCosto"]);
            vlCuenta.CupoApertura = Convert.ToDecimal(pRow["CupoApertura"]);
            vlCuenta.SaldoActual = Convert.ToDecimal(pRow["SaldoActual"]);
            vlCuenta.FechaCreacion = Convert.ToDateTime(pRow["FechaCreacion"]);
            vlCuenta.FechaFinalizacion = pRow["FechaFinalizacion"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(pRow["FechaFinalizacion"]);
            vlCuenta.Activo = Convert.ToBoolean(pRow["Activo"]);
            return vlCuenta;
        }
    }
}
