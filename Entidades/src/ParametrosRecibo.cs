/*
 * Receipt header and footer text for one station.
 */
using System;

namespace Entidades
{
    public class ParametrosRecibo
    {
        public int IdEstacion { get; set; }
        public string Encabezado { get; set; }
        public string PieDePagina { get; set; }
    }
}
