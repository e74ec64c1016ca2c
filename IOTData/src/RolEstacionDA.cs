using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Roles que una estacion define para su personal (tabla RolEstacion) y sus permisos de menu.
    /// </summary>
    public class RolEstacionDA
    {
        public DataTable TraerRolesEstacion(int pIdEstacion)
        {
            string sql = "SELECT IdRolEstacion, IdEstacion, NombreRol, Activo FROM RolEstacion WHERE IdEstacion = @idEstacion ORDER BY NombreRol";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        public DataTable TraerRol(int pIdEstacion, int pIdRol)
        {
            string sql = "SELECT IdRolEstacion, IdEstacion, NombreRol, Activo FROM RolEstacion WHERE IdEstacion = @idEstacion AND IdRolEstacion = @idRol";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion, "@idRol", pIdRol);
        }

        /// <summary>
        /// T0: una fila por recurso del catalogo con el rol y si el rol lo tiene activo;
        /// T1: los subrecursos con su estado para el rol. Sin filas si el rol no es de la estacion.
        /// </summary>
        public DataSet TraerRolEstacion(int pIdEstacion, int pIdRol)
        {
            string sql = "SELECT re.NombreRol, re.Activo AS RolEstacionActivo, r.IdRecurso, r.NombreRecurso, IFNULL(rre.Activo, 0) AS RecursoRolEstacionActivo "
                + "FROM RolEstacion re JOIN Recurso r "
                + "LEFT JOIN RecursoRolEstacion rre ON rre.IdRolEstacion = re.IdRolEstacion AND rre.IdRecurso = r.IdRecurso "
                + "WHERE re.IdEstacion = @idEstacion AND re.IdRolEstacion = @idRol ORDER BY r.IdRecurso;"
                + "SELECT s.IdRecurso, s.IdSubRecurso, s.NombreSubRecurso, IFNULL(srre.Activo, 0) AS SubRecursoRolEstacionActivo "
                + "FROM SubRecurso s LEFT JOIN SubRecursoRolEstacion srre ON srre.IdSubRecurso = s.IdSubRecurso AND srre.IdRolEstacion = @idRol "
                + "ORDER BY s.IdSubRecurso;";
            return Conexion.TraerDataSet(sql, "@idEstacion", pIdEstacion, "@idRol", pIdRol);
        }

        /// <summary>Id del rol nuevo; -1 si la estacion ya tiene un rol con ese nombre.</summary>
        public int InsertarRolEstacion(int pIdEstacion, string pNombreRol, bool pActivo)
        {
            if (ContarRolesConNombre(pIdEstacion, pNombreRol, 0) > 0)
                return -1;
            string sql = "INSERT INTO RolEstacion (IdEstacion, NombreRol, Activo) VALUES (@idEstacion, @nombreRol, @activo); SELECT LAST_INSERT_ID();";
            return Convert.ToInt32(Conexion.Escalar(sql, "@idEstacion", pIdEstacion, "@nombreRol", pNombreRol, "@activo", pActivo));
        }

        /// <summary>Filas actualizadas; -1 si otro rol de la estacion ya tiene ese nombre.</summary>
        public int ActualizarRolEstacion(int pIdRol, int pIdEstacion, string pNombreRol, bool pActivo)
        {
            if (ContarRolesConNombre(pIdEstacion, pNombreRol, pIdRol) > 0)
                return -1;
            string sql = "UPDATE RolEstacion SET NombreRol = @nombreRol, Activo = @activo WHERE IdRolEstacion = @idRol AND IdEstacion = @idEstacion";
            return Conexion.Ejecutar(sql, "@nombreRol", pNombreRol, "@activo", pActivo, "@idRol", pIdRol, "@idEstacion", pIdEstacion);
        }

        private int ContarRolesConNombre(int pIdEstacion, string pNombreRol, int pIdRolExcluido)
        {
            string sql = "SELECT COUNT(*) FROM RolEstacion WHERE IdEstacion = @idEstacion AND NombreRol = @nombreRol AND IdRolEstacion <> @idRol";
            return Convert.ToInt32(Conexion.Escalar(sql, "@idEstacion", pIdEstacion, "@nombreRol", pNombreRol, "@idRol", pIdRolExcluido));
        }
    }
}
