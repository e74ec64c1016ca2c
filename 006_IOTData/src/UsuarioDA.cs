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
            string sql = "SELECT IdUsuario, Usuario, Clave, Nombre, Apellido, Direccion, Email, Telefono, Activo, "
                + "IdPropietarioEDS, IdRolUsuario, IFNULL(IdRolEstacion, 0) AS IdRolEstacion "
                + "FROM Usuario WHERE Usuario = @usuario AND Clave = @clave AND Activo = 1";
            return Conexion.TraerTabla(sql, "@usuario", pUsuario, "@clave", pClave);
        }
    }
}
