/*
 * A station cut with its local and scheduled ids.
 */
using System;

namespace Entidades
{
    public class Cortes
    {
        public int IdCorte { get; set; }
        public int IdEstacion { get; set; }
        public int IdCorteLocal { get; set; }
        public int IdCorteProgramado { get; set; }
        public DateTime FechaApertura { get; set; }
        /// <summary>
        /// Nullable, so null stands for no closing time yet.
        /// </summary>
        public DateTime? FechaCierre { get; set; }
    }
}
