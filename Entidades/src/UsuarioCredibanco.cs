/*
 * Per-station account credentials: user, key, unique code, commerce name and email.
 */
using System;

namespace Entidades
{
    public class UsuarioCredibanco
    {
        public int idEstacion { get; set; }
        public string Usuario { get; set; }
        public string Clave { get; set; }
        public string CodigoUnico { get; set; }
        public string Comercio { get; set; }
        public string Correo { get; set; }
    }
}
