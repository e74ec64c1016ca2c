/*
 * A customer discount whose decimal Valor is read as a percentage or as a fixed amount according
 * to EsPorcentaje, valid between two dates.
 */
using System;

namespace Entidades
{
    public class DescuentoClienteEDS
    {
        public int IdDescuentoClienteEDS { get; set; }
        public int IdClienteEDS { get; set; }
        public decimal Valor { get; set; }
        public bool EsPorcentaje { get; set; }
        public DateTime FechaCreacion { get; set; }
        public DateTime FechaFinalizacion { get; set; }
        public bool Activo { get; set; }
    }
}
