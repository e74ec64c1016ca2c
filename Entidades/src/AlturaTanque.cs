/*
 * One tank reading, with its time, decimal product and water heights, and a user type string.
 */
using System;

namespace Entidades
{
    public class AlturaTanque
    {
        public int IdAlturaTanque { get; set; }
        public DateTime FechaMedicion { get; set; }
        public decimal Altura { get; set; }
        public decimal AlturaAgua { get; set; }
        public string TipoUsuario { get; set; }
    }
}
