/*
 * Reads the account types through CuentaClienteEDSDA and copies each row's id and description into
 * a TipoCuentaCliente, keeping both as strings.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Tipos de cuenta de los clientes de flota (prepago, credito).
    /// </summary>
    public class TipoCuentaClienteBL
    {
        public List<TipoCuentaCliente> TraerTiposCuentaCliente()
        {
            List<TipoCuentaCliente> vlTipos = new List<TipoCuentaCliente>();
            foreach (DataRow vlRow in new CuentaClienteEDSDA().TraerTiposCuentaCliente().Rows)
            {
                // ToString on a DBNull cell gives an empty string, so a null description shows up
                // as "" and not as null.
                vlTipos.Add(new TipoCuentaCliente { IdTipoCuentaCliente = vlRow["IdTipoCuentaCliente"].ToString(), Descripcion = vlRow["Descripcion"].ToString() });
            }
            return vlTipos;
        }
    }
}
