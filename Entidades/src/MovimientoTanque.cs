/*
 * A tank movement with station and tank ids, the movement type as both id and text, the acting
 * user by id and type, a decimal volume, a comment and a time.
 */
using System;

namespace Entidades
{
    public class MovimientoTanque
    {
        public int IdMovimientoTanque { get; set; }
        public int IdEstacion { get; set; }
        public int IdTanque { get; set; }
        public int IdTipoMovimientoTanque { get; set; }
        public string tipoMovimientoTanque { get; set; }
        public int IdUsuario { get; set; }
        public string TipoUsuario { get; set; }
        public decimal Volumen { get; set; }
        public string Comentario { get; set; }
        public DateTime FechaMovimiento { get; set; }
    }
}
