/*
 * Maps a dispenser id to a station and a position.
 */
using System;

namespace Entidades
{
    public class MapeoBeagleModel
    {
        public string IdDispensador { get; set; }
        public int IdEstacion { get; set; }
        public int IdPosicion { get; set; }
    }
}
