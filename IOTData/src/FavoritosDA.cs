using System.Data;

namespace IOTData
{
    /// <summary>
    /// Paginas favoritas de los usuarios web (tabla Favorito). Quitar un favorito solo lo desactiva.
    /// </summary>
    public class FavoritosDA
    {
        public DataTable TraerFavoritosUsuario(int pIdUsuario)
        {
            string sql = "SELECT IdFavorito, IdUsuario, UrlPagina, NombrePagina, Activo FROM Favorito "
                + "WHERE IdUsuario = @idUsuario AND Activo = 1 ORDER BY NombrePagina";
            return Conexion.TraerTabla(sql, "@idUsuario", pIdUsuario);
        }

        /// <summary>Favoritos activos del usuario con esa pagina (0 o 1).</summary>
        public int ContarFavorito(string pUrlPagina, int pIdUsuario)
        {
            string sql = "SELECT COUNT(*) FROM Favorito WHERE IdUsuario = @idUsuario AND UrlPagina = @urlPagina AND Activo = 1";
            return System.Convert.ToInt32(Conexion.Escalar(sql, "@idUsuario", pIdUsuario, "@urlPagina", pUrlPagina));
        }

        /// <summary>Agrega la pagina o reactiva el favorito que ya tenia.</summary>
        public int InsertarFavorito(string pUrlPagina, string pNombrePagina, int pIdUsuario)
        {
            string sql = "INSERT INTO Favorito (IdUsuario, UrlPagina, NombrePagina, Activo) VALUES (@idUsuario, @urlPagina, @nombrePagina, 1) "
                + "ON DUPLICATE KEY UPDATE Activo = 1";
            return Conexion.Ejecutar(sql, "@idUsuario", pIdUsuario, "@urlPagina", pUrlPagina, "@nombrePagina", pNombrePagina);
        }

        public int DesactivarFavorito(string pUrlPagina, int pIdUsuario)
        {
            string sql = "UPDATE Favorito SET Activo = 0 WHERE IdUsuario = @idUsuario AND UrlPagina = @urlPagina AND Activo = 1";
            return Conexion.Ejecutar(sql, "@idUsuario", pIdUsuario, "@urlPagina", pUrlPagina);
        }
    }
}
