/*
 * A deposit of Valor for one islero shift, identified by station, islero and shift start, plus the
 * deposit time and a reference.
 */
using System;

namespace Entidades
{
    public class ConsignacionTurno
    {
        public int IdEstacion { get; set; }
        public int IdIslero { get; set; }
        public DateTime FechaInicioTurno { get; set; }
        public DateTime FechaConsignacion { get; set; }
        public decimal Valor { get; set; }
        public string Referencia { get; set; }
    }
}
