/*
 * Pairs a vehicle restriction id with one station id.
 */
using System;

namespace Entidades
{
    public class RestriccionEstacion
    {
        public int IdRestriccionVehiculo { get; set; }
        public int IdEstacion { get; set; }
    }
}
