/*
 * A user's saved page: IdUsuario, page URL and name, and an active flag.
 */
using System;

namespace Entidades
{
    public class Favorito
    {
        public int IdFavorito { get; set; }
        public int IdUsuario { get; set; }
        public string UrlPagina { get; set; }
        public string NombrePagina { get; set; }
        public bool Activo { get; set; }
    }
}
