using System;
using System.Collections.Generic;

namespace Entidades
{
    /// <summary>
    /// Un recurso (opcion de menu) de un rol de estacion con el nombre y estado del rol y sus subrecursos.
    /// </summary>
    public class RolEstacionModel
    {
        public string NombreRol { get; set; }
        public bool RolEstacionActivo { get; set; }
        public int IdRecurso { get; set; }
        public string NombreRecurso { get; set; }
        public bool RecursoRolEstacionActivo { get; set; }
        public List<SubRecursosRolEstacionModel> listSubRecursoRolEstacionModel { get; set; } = new List<SubRecursosRolEstacionModel>();
    }
}
