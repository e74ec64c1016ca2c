/*
 * Scheduled cut row: Hora is kept as text and Sincronizado as an int, not as a TimeSpan or a bool.
 */
using System;

namespace Entidades
{
    public class CortesProgramadosEstacion
    {
        public int idCorteProgramado { get; set; }
        public int idEstacion { get; set; }
        public int Dia { get; set; }
        public string DiaSemana { get; set; }
        public string Hora { get; set; }
        public int Sincronizado { get; set; }
    }
}
