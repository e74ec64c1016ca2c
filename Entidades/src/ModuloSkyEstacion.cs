/*
 * A module as enabled at a station, with its name, config, price, active flag and three contract
 * dates.
 */
using System;

namespace Entidades
{
    public class ModuloSkyEstacion
    {
        public int IdEstacion { get; set; }
        public string IdModuloSKY { get; set; }
        public string ModuloSKY { get; set; }
        public string ParametrosConfig { get; set; }
        public decimal Precio { get; set; }
        public bool Activo { get; set; }
        /// <summary>
        /// Non-nullable dates read as DateTime.MinValue when not set.
        /// </summary>
        public DateTime FechaInicioOperacion { get; set; }
        public DateTime FechaRenovacionContrato { get; set; }
        public DateTime FechaVencimientoLicencia { get; set; }
    }
}
