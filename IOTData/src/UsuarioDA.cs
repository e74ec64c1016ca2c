/*
 * Handles web user accounts: login lookup, listing by owner, role lists, and insert and update,
 * all through Conexion with name/value parameter pairs. Insert and update first call
 * ContarUsuarios and return -1 if the user name is taken; otherwise they write. An insert also
 * links the new user to one station in UsuarioEstacion. IdRolEstacion is stored as NULL for 0 and
 * read back as 0.
 */
using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Usuarios web (tabla Usuario).
    /// </summary>
    public class UsuarioDA
    {
        /// <summary>
        /// Fila del usuario activo con ese usuario y clave (la clave se compara exacta); sin filas si no coincide.
        /// </summary>
        public DataTable AutenticarUsuario(string pUsuario, string pClave)
        {
            // IFNULL turns a missing station role into 0, matching the NULLIF(…, 0) used on write,
            // so this column always holds a number.
            string sql = "SELECT IdUsuario, Usuario, Clave, Nombre, Apellido, Direccion, Email, Telefono, Activo, "
                + "IdPropietarioEDS, IdRolUsuario, IFNULL(IdRolEstacion, 0) AS IdRolEstacion "
                + "FROM Usuario WHERE Usuario = @usuario AND Clave = @clave AND Activo = 1";
            return Conexion.TraerTabla(sql, "@usuario", pUsuario, "@clave", pClave);
        }

        /// <summary>
        /// Same column list as the login query, with a trailing space so a WHERE clause can follow.
        /// </summary>
        private const string ColumnasUsuario = "SELECT IdUsuario, Usuario, Clave, Nombre, Apellido, Direccion, Email, Telefono, Activo, "
            + "IdPropietarioEDS, IdRolUsuario, IFNULL(IdRolEstacion, 0) AS IdRolEstacion FROM Usuario ";

        public DataTable TraerUsuarios(int pIdPropietarioEDS)
        {
            // Lists only the users of one owner, ordered by user name.
            return Conexion.TraerTabla(ColumnasUsuario + "WHERE IdPropietarioEDS = @idPropietarioEDS ORDER BY Usuario", "@idPropietarioEDS", pIdPropietarioEDS);
        }

        public DataTable TraerUsuario(int pIdUsuario)
        {
            return Conexion.TraerTabla(ColumnasUsuario + "WHERE IdUsuario = @idUsuario", "@idUsuario", pIdUsuario);
        }

        /// <summary>Roles de usuario (Rol) y, con el id como codigo, los roles de la estacion (RolEstacion).</summary>
        public DataTable TraerRolesUsuario(int pIdEstacion)
        {
            // UNION ALL takes its column names from the first SELECT, so station roles appear
            // under IdRolUsuario and RolUsuario. The CAST returns their numeric id as text; for
            // example, station role 5 comes back as "5".
            string sql = "SELECT IdRolUsuario, RolUsuario FROM Rol "
                + "UNION ALL SELECT CAST(IdRolEstacion AS CHAR), NombreRol FROM RolEstacion WHERE IdEstacion = @idEstacion";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        /// <summary>
        /// Crea el usuario y le asigna la estacion; devuelve su id, o -1 si el nombre de usuario ya existe.
        /// pIdRolEstacion 0 = sin rol de estacion.
        /// </summary>
        public int InsertarUsuario(string pUsuario, string pClave, string pNombre, string pApellido, string pDireccion, string pEmail,
            string pTelefono, bool pActivo, int pIdPropietarioEDS, string pIdRolUsuario, int pIdRolEstacion, int pIdEstacion)
        {
            // Passing 0 as the excluded id counts every user with this name. There is no
            // IdPropietarioEDS filter, so the name must be free across all owners.
            if (ContarUsuarios(pUsuario, 0) > 0)
                return -1;
            // The UsuarioEstacion insert reads LAST_INSERT_ID() right after the Usuario insert,
            // which gives it the new user's id. The statements must stay in this order within one
            // batch.
            string sql = "INSERT INTO Usuario (Usuario, Clave, Nombre, Apellido, Direccion, Email, Telefono, Activo, IdPropietarioEDS, IdRolUsuario, IdRolEstacion) "
                + "VALUES (@usuario, @clave, @nombre, @apellido, @direccion, @email, @telefono, @activo, @idPropietarioEDS, @idRolUsuario, NULLIF(@idRolEstacion, 0));"
                + "INSERT INTO UsuarioEstacion (IdUsuario, IdEstacion) VALUES (LAST_INSERT_ID(), @idEstacion);"
                + "SELECT LAST_INSERT_ID();";
            return Convert.ToInt32(Conexion.Escalar(sql, "@usuario", pUsuario, "@clave", pClave, "@nombre", pNombre, "@apellido", pApellido,
                "@direccion", pDireccion, "@email", pEmail, "@telefono", pTelefono, "@activo", pActivo, "@idPropietarioEDS", pIdPropietarioEDS,
                "@idRolUsuario", pIdRolUsuario, "@idRolEstacion", pIdRolEstacion, "@idEstacion", pIdEstacion));
        }

        /// <summary>Filas actualizadas; -1 si otro usuario ya tiene ese nombre de usuario.</summary>
        public int ActualizarUsuario(int pIdUsuario, string pUsuario, string pClave, string pNombre, string pApellido, string pDireccion,
            string pEmail, string pTelefono, bool pActivo, string pIdRolUsuario, int pIdRolEstacion)
        {
            // The user's own id is excluded, so keeping the same name passes the check.
            if (ContarUsuarios(pUsuario, pIdUsuario) > 0)
                return -1;
            // IdPropietarioEDS and the station link are not touched, and Clave is always
            // overwritten with the value passed in.
            string sql = "UPDATE Usuario SET Usuario = @usuario, Clave = @clave, Nombre = @nombre, Apellido = @apellido, Direccion = @direccion, "
                + "Email = @email, Telefono = @telefono, Activo = @activo, IdRolUsuario = @idRolUsuario, IdRolEstacion = NULLIF(@idRolEstacion, 0) "
                + "WHERE IdUsuario = @idUsuario";
            return Conexion.Ejecutar(sql, "@usuario", pUsuario, "@clave", pClave, "@nombre", pNombre, "@apellido", pApellido,
                "@direccion", pDireccion, "@email", pEmail, "@telefono", pTelefono, "@activo", pActivo,
                "@idRolUsuario", pIdRolUsuario, "@idRolEstacion", pIdRolEstacion, "@idUsuario", pIdUsuario);
        }

        private int ContarUsuarios(string pUsuario, int pIdUsuarioExcluido)
        {
            // Matches the exact user name. For example, renaming user 12 to a name that only user
            // 12 holds gives 0.
            string sql = "SELECT COUNT(*) FROM Usuario WHERE Usuario = @usuario AND IdUsuario <> @idUsuario";
            return Convert.ToInt32(Conexion.Escalar(sql, "@usuario", pUsuario, "@idUsuario", pIdUsuarioExcluido));
        }
    }
}
