/*
 * Turns back-office user rows from UsuarioDA into Usuario objects and passes inserts and updates
 * through to it. Sign-in and lookup by id report "not found" with IdUsuario -1 rather than null.
 * IdRolEstacion is sent only when IdRolUsuario is "PERS" and is 0 otherwise. On update, a numeric
 * IdRolUsuario is first rewritten as "PERS" with that number as the station role.
 * AutenticarUsuario and CrearUsuario fill the same twelve fields from the same columns, so a
 * column change has to be made in both.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Usuarios web del back office.
    /// </summary>
    public class UsuarioBL
    {
        /// <summary>
        /// Usuario activo con ese usuario y clave; si no coincide, un Usuario con IdUsuario -1.
        /// </summary>
        public Usuario AutenticarUsuario(string pUsuario, string pClave)
        {
            UsuarioDA vlUsuarioDA = new UsuarioDA();
            Usuario vlUsuario = new Usuario();
            // The sentinel is set before the query, so an empty result returns it with every other
            // field left at its default.
            vlUsuario.IdUsuario = -1;
            DataTable vlUsuarioTable = vlUsuarioDA.AutenticarUsuario(pUsuario, pClave);
            if (vlUsuarioTable.Rows.Count > 0)
            {
                // Only the first matching row is read; any further rows are ignored.
                DataRow vlRow = vlUsuarioTable.Rows[0];
                // This repeats the column-to-field mapping in CrearUsuario line by line; keep the
                // two in step.
                vlUsuario.IdUsuario = Convert.ToInt32(vlRow["IdUsuario"]);
                vlUsuario.usuario = Convert.ToString(vlRow["Usuario"]);
                vlUsuario.Clave = Convert.ToString(vlRow["Clave"]);
                vlUsuario.Nombre = Convert.ToString(vlRow["Nombre"]);
                vlUsuario.Apellido = Convert.ToString(vlRow["Apellido"]);
                vlUsuario.Direccion = Convert.ToString(vlRow["Direccion"]);
                vlUsuario.Email = Convert.ToString(vlRow["Email"]);
                vlUsuario.Telefono = Convert.ToString(vlRow["Telefono"]);
                vlUsuario.Activo = Convert.ToBoolean(vlRow["Activo"]);
                vlUsuario.IdPropietarioEDS = Convert.ToInt32(vlRow["IdPropietarioEDS"]);
                vlUsuario.IdRolUsuario = Convert.ToString(vlRow["IdRolUsuario"]);
                vlUsuario.IdRolEstacion = Convert.ToInt32(vlRow["IdRolEstacion"]);
            }
            return vlUsuario;
        }

        public List<Usuario> TraerUsuarios(int pIdPropietarioEDS)
        {
            List<Usuario> vlUsuarios = new List<Usuario>();
            foreach (DataRow vlRow in new UsuarioDA().TraerUsuarios(pIdPropietarioEDS).Rows)
            {
                vlUsuarios.Add(CrearUsuario(vlRow));
            }
            return vlUsuarios;
        }

        /// <summary>El usuario con ese id; sin fila, un Usuario con IdUsuario -1.</summary>
        public Usuario TraerUsuario(int pIdUsuario)
        {
            DataTable vlTabla = new UsuarioDA().TraerUsuario(pIdUsuario);
            // Callers tell a missing user apart by IdUsuario == -1, the same sentinel
            // AutenticarUsuario uses.
            return vlTabla.Rows.Count > 0 ? CrearUsuario(vlTabla.Rows[0]) : new Usuario { IdUsuario = -1 };
        }

        /// <summary>Id del usuario nuevo, con acceso a la estacion dada; -1 si el nombre de usuario ya existe.</summary>
        public int InsertarUsuario(Usuario pUsuario, int pIdEstacion)
        {
            // The role argument is worked out here. With IdRolUsuario "PERS" and IdRolEstacion 4,
            // the value 4 is sent. With any other role, 0 is sent whatever IdRolEstacion holds.
            // pIdEstacion goes last as the station the new user can reach.
            return new UsuarioDA().InsertarUsuario(pUsuario.usuario, pUsuario.Clave, pUsuario.Nombre, pUsuario.Apellido, pUsuario.Direccion,
                pUsuario.Email, pUsuario.Telefono, pUsuario.Activo, pUsuario.IdPropietarioEDS, pUsuario.IdRolUsuario,
                pUsuario.IdRolUsuario == "PERS" ? pUsuario.IdRolEstacion : 0, pIdEstacion);
        }

        /// <summary>
        /// &gt;0 actualizado, 0 no existe, -1 nombre de usuario repetido. Un IdRolUsuario numerico es el id
        /// de un rol de estacion (la lista de roles los mezcla): el usuario queda PERS con ese rol.
        /// </summary>
        public int ActualizarUsuario(Usuario pUsuario)
        {
            int vlIdRolEstacion;
            // For example, IdRolUsuario "7" parses, so the caller's own object is changed to
            // "PERS" with IdRolEstacion 7. A non-numeric code such as "PERS" fails to parse and is
            // left as it is.
            if (int.TryParse(pUsuario.IdRolUsuario, out vlIdRolEstacion))
            {
                pUsuario.IdRolUsuario = "PERS";
                pUsuario.IdRolEstacion = vlIdRolEstacion;
            }
            // After the rewrite above, the ternary sends the parsed number (7 in that example) as
            // the station role.
            return new UsuarioDA().ActualizarUsuario(pUsuario.IdUsuario, pUsuario.usuario, pUsuario.Clave, pUsuario.Nombre, pUsuario.Apellido,
                pUsuario.Direccion, pUsuario.Email, pUsuario.Telefono, pUsuario.Activo, pUsuario.IdRolUsuario,
                pUsuario.IdRolUsuario == "PERS" ? pUsuario.IdRolEstacion : 0);
        }

        /// <summary>
        /// Convert.ToString turns DBNull into "", but Convert.ToInt32 and Convert.ToBoolean throw
        /// on it. IdUsuario, IdPropietarioEDS, IdRolEstacion and Activo therefore need values in
        /// every row.
        /// </summary>
        private Usuario CrearUsuario(DataRow pRow)
        {
            Usuario vlUsuario = new Usuario();
            vlUsuario.IdUsuario = Convert.ToInt32(pRow["IdUsuario"]);
            vlUsuario.usuario = Convert.ToString(pRow["Usuario"]);
            vlUsuario.Clave = Convert.ToString(pRow["Clave"]);
            vlUsuario.Nombre = Convert.ToString(pRow["Nombre"]);
            vlUsuario.Apellido = Convert.ToString(pRow["Apellido"]);
            vlUsuario.Direccion = Convert.ToString(pRow["Direccion"]);
            vlUsuario.Email = Convert.ToString(pRow["Email"]);
            vlUsuario.Telefono = Convert.ToString(pRow["Telefono"]);
            vlUsuario.Activo = Convert.ToBoolean(pRow["Activo"]);
            vlUsuario.IdPropietarioEDS = Convert.ToInt32(pRow["IdPropietarioEDS"]);
            vlUsuario.IdRolUsuario = Convert.ToString(pRow["IdRolUsuario"]);
            vlUsuario.IdRolEstacion = Convert.ToInt32(pRow["IdRolEstacion"]);
            return vlUsuario;
        }
    }
}
