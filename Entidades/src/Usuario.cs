/*
 * A station web user's account data, role ids and owner id; marked Serializable so it can be kept
 * inside SessionSky.
 */
using System;

namespace Entidades
{
    [Serializable]
    public class Usuario
    {
        public int IdUsuario { get; set; }
        public string usuario { get; set; }
        public string Clave { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string Direccion { get; set; }
        public string Email { get; set; }
        public string Telefono { get; set; }
        public bool Activo { get; set; }
        public int IdPropietarioEDS { get; set; }
        /// <summary>
        /// IdRolUsuario is a string id, while IdRolEstacion is the int id of the station role.
        /// </summary>
        public string IdRolUsuario { get; set; }
        public int IdRolEstacion { get; set; }
    }
}
