/*
 * A happy-hour price rule: seven day flags from domingo to sabado, a start and end time as
 * strings, and a decimal price.
 */
using System;

namespace Entidades
{
    public class HoraFeliz
    {
        public int idHoraFeliz { get; set; }
        public bool domingo { get; set; }
        public bool lunes { get; set; }
        public bool martes { get; set; }
        public bool miercoles { get; set; }
        public bool jueves { get; set; }
        public bool viernes { get; set; }
        public bool sabado { get; set; }
        public string horaInicial { get; set; }
        public string horaFinal { get; set; }
        public decimal precio { get; set; }
    }
}
