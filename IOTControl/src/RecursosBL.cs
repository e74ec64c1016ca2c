/*
 * Builds the resource catalog from a two-table DataSet. Table 0 holds the resources and table 1
 * the subresources, and each subresource is attached to its parent by IdRecurso.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Catalogo de recursos (opciones del menu principal) con sus subrecursos.
    /// </summary>
    public class RecursosBL
    {
        public List<Recursos> TraerRecursos()
        {
            DataSet vlDatos = new RecursosRolEstacionDA().TraerRecursos();
            List<Recursos> vlRecursos = new List<Recursos>();
            foreach (DataRow vlRow in vlDatos.Tables[0].Rows)
            {
                Recursos vlRecurso = new Recursos();
                vlRecurso.IdRecurso = Convert.ToInt32(vlRow["IdRecurso"]);
                vlRecurso.NombreRecurso = Convert.ToString(vlRow["NombreRecurso"]);
                // Select filters table 1 with an expression such as "IdRecurso = 7" and rescans
                // the table for each resource. Add is called directly on ListaSubRecurso, so a new
                // Recursos must already have that list.
                foreach (DataRow vlSubRow in vlDatos.Tables[1].Select("IdRecurso = " + vlRecurso.IdRecurso))
                {
                    SubRecurso vlSubRecurso = new SubRecurso();
                    vlSubRecurso.IdSubRecurso = Convert.ToInt32(vlSubRow["IdSubRecurso"]);
                    vlSubRecurso.NombreSubRecurso = Convert.ToString(vlSubRow["NombreSubRecurso"]);
                    vlRecurso.ListaSubRecurso.Add(vlSubRecurso);
                }
                vlRecursos.Add(vlRecurso);
            }
            return vlRecursos;
        }
    }
}
