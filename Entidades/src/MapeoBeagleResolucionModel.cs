/*
 * Ties a local position to two resolution ids, with an int range from RangoInicial to RangoFinal
 * and a ResolucionComun flag.
 */
using System;

namespace Entidades
{
    public class MapeoBeagleResolucionModel
    {
        public int IdResolucion { get; set; }
        public int IdResolucionCanastilla { get; set; }
        public int NumPosLocal { get; set; }
        public int RangoInicial { get; set; }
        public int RangoFinal { get; set; }
        public bool ResolucionComun { get; set; }
    }
}
