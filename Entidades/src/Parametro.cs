/*
 * A named setting with a string id and value, an environment tag and an update time.
 */
using System;

namespace Entidades
{
    public class Parametro
    {
        public string IdParametro { get; set; }
        public string Nombre { get; set; }
        public string Valor { get; set; }
        public string Ambiente { get; set; }
        public DateTime FechaActualizacion { get; set; }
    }
}
