using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Roles que se pueden dar a un usuario web: ADMI, CLIC, PROP, PERS y los roles de la estacion
    /// (estos con su id como IdRolUsuario).
    /// </summary>
    public class RolUsuarioBL
    {
        public List<RolUsuario> TraerRolesUsuario(int pIdEstacion)
        {
            List<RolUsuario> vlRoles = new List<RolUsuario>();
            foreach (DataRow vlRow in new UsuarioDA().TraerRolesUsuario(pIdEstacion).Rows)
            {
                RolUsuario vlRol = new RolUsuario();
                vlRol.IdRolUsuario = Convert.ToString(vlRow["IdRolUsuario"]);
                vlRol.rolUsuario = Convert.ToString(vlRow["RolUsuario"]);
                vlRoles.Add(vlRol);
            }
            return vlRoles;
        }
    }
}
