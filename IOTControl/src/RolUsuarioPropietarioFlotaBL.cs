/*
 * Lists the fleet-customer user roles that UsuarioPropietarioFlotaDA returns, copying each row's
 * IdRol, Rol and Activo into a RolUsuarioPropietarioFlota. No filter is applied here, so inactive
 * roles are included and the caller decides what to show.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Roles que se pueden dar a los usuarios de un cliente de flota.
    /// </summary>
    public class RolUsuarioPropietarioFlotaBL
    {
        public List<RolUsuarioPropietarioFlota> TraerRolesUsuarioPropietarioFlota()
        {
            List<RolUsuarioPropietarioFlota> vlRoles = new List<RolUsuarioPropietarioFlota>();
            foreach (DataRow vlRow in new UsuarioPropietarioFlotaDA().TraerRolesUsuarioPropietarioFlota().Rows)
            {
                RolUsuarioPropietarioFlota vlRol = new RolUsuarioPropietarioFlota();
                // IdRol is read as text, not as a number.
                vlRol.IdRol = Convert.ToString(vlRow["IdRol"]);
                vlRol.Rol = Convert.ToString(vlRow["Rol"]);
                vlRol.Activo = Convert.ToBoolean(vlRow["Activo"]);
                vlRoles.Add(vlRol);
            }
            return vlRoles;
        }
    }
}
