/*
 * Turns fleet-client user rows from UsuarioPropietarioFlotaDA into UsuarioPropietarioFlota objects
 * and hands inserts and updates straight to that class, returning its codes unchanged. Users are
 * listed by client (IdClienteEDS) and looked up by user id; a missing user comes back with
 * IdUsuario -1 rather than null. Unlike the back-office users, there is no station role:
 * IdRolUsuario is stored exactly as given.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Usuarios de un cliente de flota (ClienteEDS) del propietario de la EDS.
    /// </summary>
    public class UsuarioPropietarioFlotaBL
    {
        public List<UsuarioPropietarioFlota> TraerUsuariosPropietarioFlota(int pIdClienteEDS)
        {
            List<UsuarioPropietarioFlota> vlUsuarios = new List<UsuarioPropietarioFlota>();
            // A client with no users gives an empty list, not null.
            foreach (DataRow vlRow in new UsuarioPropietarioFlotaDA().TraerUsuariosPropietarioFlota(pIdClienteEDS).Rows)
            {
                vlUsuarios.Add(CrearUsuario(vlRow));
            }
            return vlUsuarios;
        }

        /// <summary>El usuario con ese id; sin fila, un UsuarioPropietarioFlota con IdUsuario -1.</summary>
        public UsuarioPropietarioFlota TraerUsuarioPropietarioFlota(int pIdUsuario)
        {
            DataTable vlTabla = new UsuarioPropietarioFlotaDA().TraerUsuarioPropietarioFlota(pIdUsuario);
            // Callers check for a missing user by testing IdUsuario == -1.
            return vlTabla.Rows.Count > 0 ? CrearUsuario(vlTabla.Rows[0]) : new UsuarioPropietarioFlota { IdUsuario = -1 };
        }

        /// <summary>Id del usuario nuevo; -1 si el nombre de usuario ya existe.</summary>
        public int InsertarUsuarioPropietarioFlota(UsuarioPropietarioFlota pUsuario)
        {
            // Both the client and the owner id are written along with the user; the -1 for a
            // repeated user name comes from the data class.
            return new UsuarioPropietarioFlotaDA().InsertarUsuarioPropietarioFlota(pUsuario.IdClienteEDS, pUsuario.IdPropietarioEDS, pUsuario.usuario,
                pUsuario.Clave, pUsuario.Nombre, pUsuario.Apellido, pUsuario.Direccion, pUsuario.Email, pUsuario.Telefono, pUsuario.IdRolUsuario, pUsuario.Activo);
        }

        /// <summary>&gt;0 actualizado, 0 no existe, -1 nombre de usuario repetido.</summary>
        public int ActualizarUsuarioPropietarioFlota(UsuarioPropietarioFlota pUsuario)
        {
            // Neither IdClienteEDS nor IdPropietarioEDS is sent on update, so a user stays with
            // the client and owner it was created for.
            return new UsuarioPropietarioFlotaDA().ActualizarUsuarioPropietarioFlota(pUsuario.IdUsuario, pUsuario.usuario, pUsuario.Clave, pUsuario.Nombre,
                pUsuario.Apellido, pUsuario.Direccion, pUsuario.Email, pUsuario.Telefono, pUsuario.IdRolUsuario, pUsuario.Activo);
        }

        /// <summary>
        /// IdUsuario, IdClienteEDS, IdPropietarioEDS and Activo go through Convert.ToInt32 or
        /// Convert.ToBoolean, which throw on DBNull. The string columns become "" when null.
        /// </summary>
        private UsuarioPropietarioFlota CrearUsuario(DataRow pRow)
        {
            UsuarioPropietarioFlota vlUsuario = new UsuarioPropietarioFlota();
            vlUsuario.IdUsuario = Convert.ToInt32(pRow["IdUsuario"]);
            vlUsuario.IdClienteEDS = Convert.ToInt32(pRow["IdClienteEDS"]);
            vlUsuario.IdPropietarioEDS = Convert.ToInt32(pRow["IdPropietarioEDS"]);
            vlUsuario.usuario = Convert.ToString(pRow["Usuario"]);
            vlUsuario.Clave = Convert.ToString(pRow["Clave"]);
            vlUsuario.Nombre = Convert.ToString(pRow["Nombre"]);
            vlUsuario.Apellido = Convert.ToString(pRow["Apellido"]);
            vlUsuario.Direccion = Convert.ToString(pRow["Direccion"]);
            vlUsuario.Email = Convert.ToString(pRow["Email"]);
            vlUsuario.Telefono = Convert.ToString(pRow["Telefono"]);
            vlUsuario.IdRolUsuario = Convert.ToString(pRow["IdRolUsuario"]);
            vlUsuario.Activo = Convert.ToBoolean(pRow["Activo"]);
            return vlUsuario;
        }
    }
}
