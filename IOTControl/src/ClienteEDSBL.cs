/*
 * Reads fleet clients from ClienteEDSDA into ClienteEDS objects, and sends inserts and updates
 * back to it field by field, returning its result codes unchanged. Both list queries share one row
 * mapper, and the single lookup returns an empty client instead of null.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Clientes de flota de la EDS.
    /// </summary>
    public class ClienteEDSBL
    {
        public List<ClienteEDS> TraerClientesEDS(int pIdEstacion)
        {
            return CrearClientes(new ClienteEDSDA().TraerClientesEDS(pIdEstacion));
        }

        public List<ClienteEDS> TraerClientesCompartidos(int pIdPropietarioEDS)
        {
            // Same mapping as TraerClientesEDS, applied to the owner-level query keyed by
            // pIdPropietarioEDS.
            return CrearClientes(new ClienteEDSDA().TraerClientesCompartidos(pIdPropietarioEDS));
        }

        private List<ClienteEDS> CrearClientes(DataTable pTabla)
        {
            List<ClienteEDS> vlClientes = new List<ClienteEDS>();
            foreach (DataRow vlRow in pTabla.Rows)
            {
                vlClientes.Add(CrearCliente(vlRow));
            }
            return vlClientes;
        }

        /// <summary>El cliente; sin fila, un ClienteEDS vacio.</summary>
        public ClienteEDS TraerClienteEDS(int pIdClienteEDS)
        {
            DataTable vlTabla = new ClienteEDSDA().TraerClienteEDS(pIdClienteEDS);
            return vlTabla.Rows.Count > 0 ? CrearCliente(vlTabla.Rows[0]) : new ClienteEDS();
        }

        /// <summary>Id del cliente nuevo, -1 nombre repetido, -2 NIT repetido (en el propietario). Queda registrado quien lo creo y en que estacion.</summary>
        public int InsertarClienteEDS(ClienteEDS pCliente, LogOperacion pLogOperacion)
        {
            // The arguments are positional, so their order must match the data-layer signature. No
            // client id or discount id is sent, and only the user and station ids are taken from
            // pLogOperacion.
            return new ClienteEDSDA().InsertarClienteEDS(pCliente.IdPropietarioEDS, pCliente.Nombre, pCliente.NIT, pCliente.Direccion, pCliente.Telefono,
                pCliente.Contacto, pCliente.Email, pCliente.Activo, pLogOperacion.IdUsuario, pLogOperacion.IdEstacion);
        }

        /// <summary>&gt;0 actualizado, 0 no existe, -1 nombre repetido, -2 NIT repetido. IdDescuentoClienteEDS 0 = sin descuento.</summary>
        public int ActualizarClienteEDS(ClienteEDS pCliente)
        {
            // Unlike the insert, this sends the discount id and passes no log data.
            return new ClienteEDSDA().ActualizarClienteEDS(pCliente.IdClienteEDS, pCliente.IdPropietarioEDS, pCliente.Nombre, pCliente.NIT, pCliente.Direccion,
                pCliente.Telefono, pCliente.Contacto, pCliente.Email, pCliente.IdDescuentoClienteEDS, pCliente.Activo);
        }

        /// <summary>
        /// The id, owner, discount and Activo columns go through Convert.ToInt32 or
        /// Convert.ToBoolean and need values, while text columns read DBNull as an empty string
        /// through Convert.ToString.
        /// </summary>
        private static ClienteEDS CrearCliente(DataRow pRow)
        {
            ClienteEDS vlCliente = new ClienteEDS();
            vlCliente.IdClienteEDS = Convert.ToInt32(pRow["IdClienteEDS"]);
            vlCliente.Nombre = Convert.ToString(pRow["Nombre"]);
            vlCliente.IdPropietarioEDS = Convert.ToInt32(pRow["IdPropietarioEDS"]);
            vlCliente.IdDescuentoClienteEDS = Convert.ToInt32(pRow["IdDescuentoClienteEDS"]);
            vlCliente.NIT = Convert.ToString(pRow["NIT"]);
            vlCliente.Direccion = Convert.ToString(pRow["Direccion"]);
            vlCliente.Telefono = Convert.ToString(pRow["Telefono"]);
            vlCliente.Contacto = Convert.ToString(pRow["Contacto"]);
            vlCliente.Email = Convert.ToString(pRow["Email"]);
            vlCliente.Activo = Convert.ToBoolean(pRow["Activo"]);
            return vlCliente;
        }
    }
}
