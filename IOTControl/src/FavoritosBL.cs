using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace IOTControl
{
    /// <summary>
    /// Paginas favoritas del usuario web. La pagina se identifica por su ruta ("/Dashboard.aspx");
    /// las operaciones de cambio devuelven "EXITO" o "ERROR: motivo".
    /// </summary>
    public class FavoritosBL
    {
        public List<Favorito> TraerFavoritosUsuario(int pIdUsuario)
        {
            FavoritosDA vlFavoritosDA = new FavoritosDA();
            List<Favorito> vlFavoritos = new List<Favorito>();
            DataTable vlFavoritosTable = vlFavoritosDA.TraerFavoritosUsuario(pIdUsuario);
            foreach (DataRow vlRow in vlFavoritosTable.Rows)
            {
                Favorito vlFavorito = new Favorito();
                vlFavorito.IdFavorito = Convert.ToInt32(vlRow["IdFavorito"]);
                vlFavorito.IdUsuario = Convert.ToInt32(vlRow["IdUsuario"]);
                vlFavorito.UrlPagina = Convert.ToString(vlRow["UrlPagina"]);
                vlFavorito.NombrePagina = Convert.ToString(vlRow["NombrePagina"]);
                vlFavorito.Activo = Convert.ToBoolean(vlRow["Activo"]);
                vlFavoritos.Add(vlFavorito);
            }
            return vlFavoritos;
        }

        /// <summary>
        /// 1 = la pagina se puede agregar, 2 = ya es favorita, 0 = no se pudo consultar.
        /// </summary>
        public int ValidarPagina(string pUrlPagina, int pIdUsuario)
        {
            try
            {
                return new FavoritosDA().ContarFavorito(pUrlPagina, pIdUsuario) > 0 ? 2 : 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>Agrega la pagina (su nombre es el del archivo sin extension) o la reactiva.</summary>
        public string InsertarFavorito(string pUrlPagina, int pIdUsuario)
        {
            try
            {
                new FavoritosDA().InsertarFavorito(pUrlPagina, Path.GetFileNameWithoutExtension(pUrlPagina), pIdUsuario);
                return "EXITO";
            }
            catch (Exception ex)
            {
                return "ERROR: " + ex.Message;
            }
        }

        public string DesactivarFavorito(string pUrlPagina, int pIdUsuario)
        {
            try
            {
                if (new FavoritosDA().DesactivarFavorito(pUrlPagina, pIdUsuario) > 0)
                    return "EXITO";
                return "ERROR: la página no está en los favoritos del usuario";
            }
            catch (Exception ex)
            {
                return "ERROR: " + ex.Message;
            }
        }
    }
}
