/*
 * Data access for the users of fleet clients and for their role catalog. Reads alias the table's
 * key and role columns to IdUsuario and IdRolUsuario, the same names used in the rows UsuarioDA
 * returns. Insert and update first check the user name with ContarUsuarios and return -1 when it
 * is taken; otherwise they write through Conexion.
 */
using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Usuarios de los clientes de flota (tabla UsuarioPropietarioFlota) y sus roles (RolUsuarioPropietarioFlota).
    /// </summary>
    public class UsuarioPropietarioFlotaDA
    {
        /// <summary>
        /// The trailing space lets a WHERE clause be appended directly.
        /// </summary>
        private const string ColumnasUsuario = "SELECT IdUsuarioPropietarioFlota AS IdUsuario, IdClienteEDS, IdPropietarioEDS, Usuario, Clave, Nombre, Apellido, "
            + "Direccion, Email, Telefono, IdRolUsuarioPropietarioFlota AS IdRolUsuario, Activo FROM UsuarioPropietarioFlota ";

        public DataTable TraerUsuariosPropietarioFlota(int pIdClienteEDS)
        {
            // Returns only the users of one client, ordered by user name.
            return Conexion.TraerTabla(ColumnasUsuario + "WHERE IdClienteEDS = @idClienteEDS ORDER BY Usuario", "@idClienteEDS", pIdClienteEDS);
        }

        public DataTable TraerUsuarioPropietarioFlota(int pIdUsuario)
        {
            return Conexion.TraerTabla(ColumnasUsuario + "WHERE IdUsuarioPropietarioFlota = @idUsuario", "@idUsuario", pIdUsuario);
        }

        public DataTable TraerRolesUsuarioPropietarioFlota()
        {
            // Lists every role, active or not, with the key aliased to IdRol.
            return Conexion.TraerTabla("SELECT IdRolUsuarioPropietarioFlota AS IdRol, Rol, Activo FROM RolUsuarioPropietarioFlota ORDER BY Rol");
        }

        /// <summary>Id del usuario nuevo; -1 si el nombre de usuario ya existe.</summary>
        public int InsertarUsuarioPropietarioFlota(int pIdClienteEDS, int pIdPropietarioEDS, string pUsuario, string pClave, string pNombre,
            string pApellido, string pDireccion, string pEmail, string pTelefono, string pIdRol, bool pActivo)
        {
            // The name check covers the whole UsuarioPropietarioFlota table, not just this client,
            // and uses 0 as the excluded id.
            if (ContarUsuarios(pUsuario, 0) > 0)
                return -1;
            // The new key is read with LAST_INSERT_ID() in the same batch. pIdRol is passed as a
            // string into IdRolUsuarioPropietarioFlota.
            string sql = "INSERT INTO UsuarioPropietarioFlota (IdClienteEDS, IdPropietarioEDS, Usuario, Clave, Nombre, Apellido, Direccion, Email, Telefono, "
                + "IdRolUsuarioPropietarioFlota, Activo) VALUES (@idClienteEDS, @idPropietarioEDS, @usuario, @clave, @nombre, @apellido, @direccion, "
                + "@email, @telefono, @idRol, @activo); SELECT LAST_INSERT_ID();";
            return Convert.ToInt32(Conexion.Escalar(sql, "@idClienteEDS", pIdClienteEDS, "@idPropietarioEDS", pIdPropietarioEDS, "@usuario", pUsuario,
                "@clave", pClave, "@nombre", pNombre, "@apellido", pApellido, "@direccion", pDireccion, "@email", pEmail, "@telefono", pTelefono,
                "@idRol", pIdRol, "@activo", pActivo));
        }

        /// <summary>Filas actualizadas; -1 si otro usuario ya tiene ese nombre de usuario.</summary>
        public int ActualizarUsuarioPropietarioFlota(int pIdUsuario, string pUsuario, string pClave, string pNombre, string pApellido,
            string pDireccion, string pEmail, string pTelefono, string pIdRol, bool pActivo)
        {
            // Excluding the user's own id lets an unchanged name pass the check.
            if (ContarUsuarios(pUsuario, pIdUsuario) > 0)
                return -1;
            // IdClienteEDS and IdPropietarioEDS keep their values, while the password and every
            // other listed field are overwritten.
            string sql = "UPDATE UsuarioPropietarioFlota SET Usuario = @usuario, Clave = @clave, Nombre = @nombre, Apellido = @apellido, "
                + "Direccion = @direccion, Email = @email, Telefono = @telefono, IdRolUsuarioPropietarioFlota = @idRol, Activo = @activo "
                + "WHERE IdUsuarioPropietarioFlota = @idUsuario";
            return Conexion.Ejecutar(sql, "@usuario", pUsuario, "@clave", pClave, "@nombre", pNombre, "@apellido", pApellido, "@direccion", pDireccion,
                "@email", pEmail, "@telefono", pTelefono, "@idRol", pIdRol, "@activo", pActivo, "@idUsuario", pIdUsuario);
        }

        private int ContarUsuarios(string pUsuario, int pIdUsuarioExcluido)
        {
            // Matches the exact user name. For example, renaming user 12 to a name that only user
            // 12 holds gives 0.
            string sql = "SELECT COUNT(*) FROM UsuarioPropietarioFlota WHERE Usuario = @usuario AND IdUsuarioPropietarioFlota <> @idUsuario";
            return Convert.ToInt32(Conexion.Escalar(sql, "@usuario", pUsuario, "@idUsuario", pIdUsuarioExcluido));
        }
    }
}
