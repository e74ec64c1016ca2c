using Entidades;
using IOTData;
using System;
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
            vlUsuario.IdUsuario = -1;
            DataTable vlUsuarioTable = vlUsuarioDA.AutenticarUsuario(pUsuario, pClave);
            if (vlUsuarioTable.Rows.Count > 0)
            {
                DataRow vlRow = vlUsuarioTable.Rows[0];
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
    }
}
