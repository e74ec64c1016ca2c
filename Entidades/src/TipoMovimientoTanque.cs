/*
 * A tank movement type as an int id and its name.
 */
using System;

namespace Entidades
{
    public class TipoMovimientoTanque
    {
        public int IdTipoMovimientoTanque { get; set; }
        public string tipoMovimientoTanque { get; set; }
    }
}
