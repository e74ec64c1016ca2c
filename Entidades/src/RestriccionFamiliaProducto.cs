/*
 * Pairs a vehicle restriction id with one product family id held as a string.
 */
using System;

namespace Entidades
{
    public class RestriccionFamiliaProducto
    {
        public int IdRestriccionVehiculo { get; set; }
        public string IdFamiliaProducto { get; set; }
    }
}
