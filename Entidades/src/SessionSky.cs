/*
 * Web user session state: the logged-in Usuario, the stations and modules available to them, and
 * the id of the item picked on each screen. Lists and the Usuario start non-null, so pages can
 * read them before login data is loaded. As a [Serializable] class stored in session, every object
 * it references, such as Usuario and Estacion, must also be serializable.
 */
using System;
using System.Collections.Generic;

namespace Entidades
{
    /// <summary>
    /// Datos del usuario web guardados en Session["SessionSky"]. Los identificadores en -1 (o "" / "-1"
    /// en los de texto) indican que no hay selección.
    /// </summary>
    [Serializable]
    public class SessionSky
    {
        public List<string> ModulosEstacion { get; set; } = new List<string>();
        public Usuario UsuarioRegistrado { get; set; } = new Usuario();
        public List<Estacion> ListEstaciones { get; set; } = new List<Estacion>();
        /// <summary>
        /// Setting IdEstacion does not change NombreEstacion; the two must be set together.
        /// </summary>
        public int IdEstacion { get; set; } = -1;
        public string NombreEstacion { get; set; } = "";
        public int IdUsuario { get; set; } = -1;
        public int IdCategoriaProductoCanastilla { get; set; } = -1;
        public int IdClienteEDS { get; set; } = -1;
        public int IdCorteProgramado { get; set; } = -1;
        public int IdCuentaClienteEDS { get; set; } = -1;
        public int IdDescuentoClienteEDS { get; set; } = -1;
        public int IdGrado { get; set; } = -1;
        /// <summary>
        /// IdResolucionFacturacion and IdResolucion are separate fields; setting one leaves the
        /// other at its value.
        /// </summary>
        public int IdResolucionFacturacion { get; set; } = -1;
        public int IdRolEstacion { get; set; } = -1;
        public int IdTanque { get; set; } = -1;
        public int IdUsuarioPropietarioFlota { get; set; } = -1;
        public int IdIslero { get; set; } = -1;
        public int IdIsla { get; set; } = -1;
        public int IdPosicion { get; set; } = -1;
        public int IdProductoCanastilla { get; set; } = -1;
        public int IdPrecioProducto { get; set; } = -1;
        public int IdResolucion { get; set; } = -1;
        public int Factura { get; set; } = -1;
        public int IdVenta { get; set; } = -1;
        public int IdVentaCanastilla { get; set; } = -1;
        public int IdBodega { get; set; } = -1;
        public string IdDispensador { get; set; } = "";
        public string IdModuloSky { get; set; } = "";
        /// <summary>
        /// IdTerminal and Placa default to "-1" while IdDispensador and IdModuloSky default to "",
        /// so a "nothing selected" check must use the right sentinel for each field.
        /// </summary>
        public string IdTerminal { get; set; } = "-1";
        public string Placa { get; set; } = "-1";
    }
}
