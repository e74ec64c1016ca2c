/*
 * Reads the resources enabled for a station role, and saves role permissions for resources and
 * subresources through RecursosRolEstacionDA. Insert and update share one data call per kind,
 * GuardarRecursoRolEstacion or GuardarSubRecursoRolEstacion. Both paths therefore write the same
 * way and return the data layer's result unchanged.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Recursos (opciones del menu principal) habilitados para un rol de estacion.
    /// </summary>
    public class RecursosRolEstacionBL
    {
        public List<RecursosRolEstacion> TraerRecursosRol(int pIdEstacion, int pIdRolEstacion)
        {
            RecursosRolEstacionDA vlRecursosDA = new RecursosRolEstacionDA();
            List<RecursosRolEstacion> vlRecursos = new List<RecursosRolEstacion>();
            // The station id and the role id both filter the rows. An empty result gives an empty
            // list.
            DataTable vlRecursosTable = vlRecursosDA.TraerRecursosRol(pIdEstacion, pIdRolEstacion);
            foreach (DataRow vlRow in vlRecursosTable.Rows)
            {
                RecursosRolEstacion vlRecurso = new RecursosRolEstacion();
                vlRecurso.IdEstacion = Convert.ToInt32(vlRow["IdEstacion"]);
                vlRecurso.IdRecurso = Convert.ToInt32(vlRow["IdRecurso"]);
                // The IdRolEstacion column fills the IdRol property.
                vlRecurso.IdRol = Convert.ToInt32(vlRow["IdRolEstacion"]);
                vlRecurso.Activo = Convert.ToBoolean(vlRow["Activo"]);
                vlRecurso.NombreRecurso = Convert.ToString(vlRow["NombreRecurso"]);
                vlRecursos.Add(vlRecurso);
            }
            return vlRecursos;
        }

        public int InsertarRecursoRolEstacion(RecursosRolEstacion pRecurso)
        {
            // Only IdRol, IdRecurso and Activo are sent; the object's IdEstacion and NombreRecurso
            // are not used when saving.
            return new RecursosRolEstacionDA().GuardarRecursoRolEstacion(pRecurso.IdRol, pRecurso.IdRecurso, pRecurso.Activo);
        }

        public int InsertarSubRecursoRolEstacion(SubRecursosRolEstacion pSubRecurso)
        {
            return new RecursosRolEstacionDA().GuardarSubRecursoRolEstacion(pSubRecurso.IdRol, pSubRecurso.IdSubRecurso, pSubRecurso.Activo);
        }

        public int ActualizarRecursoRolEstacion(RecursosRolEstacion pRecurso)
        {
            // Update is the same call as insert, so any change to saving applies to both.
            return InsertarRecursoRolEstacion(pRecurso);
        }

        public int ActualizarSubRecursosRolEstacion(SubRecursosRolEstacion pSubRecurso)
        {
            return InsertarSubRecursoRolEstacion(pSubRecurso);
        }
    }
}
