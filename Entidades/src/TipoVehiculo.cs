/*
 * A vehicle type as a string id and its name.
 */
using System;

namespace Entidades
{
    public class TipoVehiculo
    {
        public string IdTipoVehiculo { get; set; }
        public string _TipoVehiculo { get; set; }
    }
}
