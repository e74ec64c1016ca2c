/*
 * Station customer owned by IdPropietarioEDS. IdDescuentoClienteEDS matches the key of
 * DescuentoClienteEDS, which holds IdClienteEDS in turn, so each type references the other.
 */
using System;

namespace Entidades
{
    public class ClienteEDS
    {
        public int IdClienteEDS { get; set; }
        public string Nombre { get; set; }
        public int IdPropietarioEDS { get; set; }
        public int IdDescuentoClienteEDS { get; set; }
        public string NIT { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
        public string Contacto { get; set; }
        public string Email { get; set; }
        public bool Activo { get; set; }
    }
}
