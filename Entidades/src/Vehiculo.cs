/*
 * A vehicle keyed by plate, linked to station owner, client, client account, discount and owner
 * ids, with a string vehicle type and an active flag.
 */
using System;

namespace Entidades
{
    public class Vehiculo
    {
        public string Placa { get; set; }
        public int IdPropietarioEDS { get; set; }
        public int IdClienteEDS { get; set; }
        public int IdCuentaCliente { get; set; }
        public int IdDescuentoClienteEDS { get; set; }
        public int IdPropietario { get; set; }
        public string IdTipoVehiculo { get; set; }
        public bool Activo { get; set; }
    }
}
