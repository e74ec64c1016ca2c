using System.Data;

namespace IOTData
{
    /// <summary>
    /// Recursos (opciones de menu) permitidos a un rol de estacion (tablas RecursoRolEstacion, RolEstacion, Recurso).
    /// </summary>
    public class RecursosRolEstacionDA
    {
        public DataTable TraerRecursosRol(int pIdEstacion, int pIdRolEstacion)
        {
            string sql = "SELECT re.IdEstacion, rre.IdRecurso, rre.IdRolEstacion, rre.Activo, r.NombreRecurso "
                + "FROM RecursoRolEstacion rre "
                + "INNER JOIN RolEstacion re ON re.IdRolEstacion = rre.IdRolEstacion "
                + "INNER JOIN Recurso r ON r.IdRecurso = rre.IdRecurso "
                + "WHERE re.IdEstacion = @idEstacion AND rre.IdRolEstacion = @idRolEstacion ORDER BY rre.IdRecurso";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion, "@idRolEstacion", pIdRolEstacion);
        }

        /// <summary>T0: catalogo de recursos; T1: sus subrecursos.</summary>
        public DataSet TraerRecursos()
        {
            string sql = "SELECT IdRecurso, NombreRecurso FROM Recurso ORDER BY IdRecurso;"
                + "SELECT IdSubRecurso, IdRecurso, NombreSubRecurso FROM SubRecurso ORDER BY IdSubRecurso;";
            return Conexion.TraerDataSet(sql);
        }

        /// <summary>Crea o actualiza el permiso del rol sobre el recurso.</summary>
        public int GuardarRecursoRolEstacion(int pIdRolEstacion, int pIdRecurso, bool pActivo)
        {
            string sql = "INSERT INTO RecursoRolEstacion (IdRolEstacion, IdRecurso, Activo) VALUES (@idRolEstacion, @idRecurso, @activo) "
                + "ON DUPLICATE KEY UPDATE Activo = @activo";
            return Conexion.Ejecutar(sql, "@idRolEstacion", pIdRolEstacion, "@idRecurso", pIdRecurso, "@activo", pActivo);
        }

        /// <summary>Crea o actualiza el permiso del rol sobre el subrecurso.</summary>
        public int GuardarSubRecursoRolEstacion(int pIdRolEstacion, int pIdSubRecurso, bool pActivo)
        {
            string sql = "INSERT INTO SubRecursoRolEstacion (IdRolEstacion, IdSubRecurso, Activo) VALUES (@idRolEstacion, @idSubRecurso, @activo) "
                + "ON DUPLICATE KEY UPDATE Activo = @activo";
            return Conexion.Ejecutar(sql, "@idRolEstacion", pIdRolEstacion, "@idSubRecurso", pIdSubRecurso, "@activo", pActivo);
        }
    }
}
