/*
 * A fleet owner's user account, carrying IdClienteEDS and IdPropietarioEDS, login and contact
 * data, a string role id and an active flag.
 */
using System;

namespace Entidades
{
    public class UsuarioPropietarioFlota
    {
        public int IdUsuario { get; set; }
        public int IdClienteEDS { get; set; }
        public int IdPropietarioEDS { get; set; }
        public string usuario { get; set; }
        public string Clave { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string Direccion { get; set; }
        public string Email { get; set; }
        public string Telefono { get; set; }
        public string IdRolUsuario { get; set; }
        public bool Activo { get; set; }
    }
}
