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
    }
}
