/*
 * A day number paired with a time of day held as a TimeSpan.
 */
using System;

namespace Entidades
{
    public class CortesEstacion
    {
        public int Dia { get; set; }
        public TimeSpan Hora { get; set; }
    }
}
