using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Roles de estacion (usuarios PERS) y los recursos y subrecursos de menu que permiten.
    /// </summary>
    public class RolEstacionBL
    {
        public List<RolEstacion> TraerRolesEstacion(int pIdEstacion)
        {
            List<RolEstacion> vlRoles = new List<RolEstacion>();
            foreach (DataRow vlRow in new RolEstacionDA().TraerRolesEstacion(pIdEstacion).Rows)
            {
                vlRoles.Add(CrearRol(vlRow));
            }
            return vlRoles;
        }

        /// <summary>El rol de la estacion; sin fila, un RolEstacion vacio.</summary>
        public RolEstacion TraerRol(int pIdEstacion, int pIdRol)
        {
            DataTable vlTabla = new RolEstacionDA().TraerRol(pIdEstacion, pIdRol);
            return vlTabla.Rows.Count > 0 ? CrearRol(vlTabla.Rows[0]) : new RolEstacion();
        }

        /// <summary>
        /// Un RolEstacionModel por recurso del catalogo, con el estado que el rol le da a el y a sus subrecursos.
        /// </summary>
        public List<RolEstacionModel> TraerRolEstacion(int pIdEstacion, int pIdRol)
        {
            DataSet vlDatos = new RolEstacionDA().TraerRolEstacion(pIdEstacion, pIdRol);
            List<RolEstacionModel> vlRecursos = new List<RolEstacionModel>();
            foreach (DataRow vlRow in vlDatos.Tables[0].Rows)
            {
                RolEstacionModel vlRecurso = new RolEstacionModel();
                vlRecurso.NombreRol = Convert.ToString(vlRow["NombreRol"]);
                vlRecurso.RolEstacionActivo = Convert.ToBoolean(vlRow["RolEstacionActivo"]);
                vlRecurso.IdRecurso = Convert.ToInt32(vlRow["IdRecurso"]);
                vlRecurso.NombreRecurso = Convert.ToString(vlRow["NombreRecurso"]);
                vlRecurso.RecursoRolEstacionActivo = Convert.ToBoolean(vlRow["RecursoRolEstacionActivo"]);
                foreach (DataRow vlSubRow in vlDatos.Tables[1].Select("IdRecurso = " + vlRecurso.IdRecurso))
                {
                    SubRecursosRolEstacionModel vlSubRecurso = new SubRecursosRolEstacionModel();
                    vlSubRecurso.IdSubRecurso = Convert.ToInt32(vlSubRow["IdSubRecurso"]);
                    vlSubRecurso.NombreSubRecurso = Convert.ToString(vlSubRow["NombreSubRecurso"]);
                    vlSubRecurso.SubRecursoRolEstacionActivo = Convert.ToBoolean(vlSubRow["SubRecursoRolEstacionActivo"]);
                    vlRecurso.listSubRecursoRolEstacionModel.Add(vlSubRecurso);
                }
                vlRecursos.Add(vlRecurso);
            }
            return vlRecursos;
        }

        /// <summary>Id del rol nuevo; -1 si el nombre ya existe en la estacion.</summary>
        public int InsertarRolEstacion(RolEstacion pRol)
        {
            return new RolEstacionDA().InsertarRolEstacion(pRol.IdEstacion, pRol.NombreRol, pRol.Activo);
        }

        /// <summary>&gt;0 actualizado, 0 no existe, -1 nombre repetido en la estacion.</summary>
        public int ActualizarRolEstacion(RolEstacion pRol)
        {
            return new RolEstacionDA().ActualizarRolEstacion(pRol.IdRol, pRol.IdEstacion, pRol.NombreRol, pRol.Activo);
        }

        private RolEstacion CrearRol(DataRow pRow)
        {
            RolEstacion vlRol = new RolEstacion();
            vlRol.IdRol = Convert.ToInt32(pRow["IdRolEstacion"]);
            vlRol.IdEstacion = Convert.ToInt32(pRow["IdEstacion"]);
            vlRol.NombreRol = Convert.ToString(pRow["NombreRol"]);
            vlRol.Activo = Convert.ToBoolean(pRow["Activo"]);
            return vlRol;
        }
    }
}
