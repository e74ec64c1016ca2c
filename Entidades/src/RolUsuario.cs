/*
 * A user role as a string id paired with its name.
 */
using System;

namespace Entidades
{
    public class RolUsuario
    {
        public string IdRolUsuario { get; set; }
        public string rolUsuario { get; set; }
    }
}
