/*
 * A fleet owner user role: string id, name and an active flag.
 */
using System;

namespace Entidades
{
    public class RolUsuarioPropietarioFlota
    {
        public string IdRol { get; set; }
        public string Rol { get; set; }
        public bool Activo { get; set; }
    }
}
