/*
 * Pairs a vehicle restriction id with one integer day value.
 */
using System;

namespace Entidades
{
    public class RestriccionDia
    {
        public int IdRestriccionVehiculo { get; set; }
        public int Dia { get; set; }
    }
}
