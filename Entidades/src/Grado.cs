/*
 * A grade row flattened across station, dispenser, position, tank and price level, carrying both
 * the global id and the local number of each.
 */
using System;

namespace Entidades
{
    public class Grado
    {
        public int idEstacion { get; set; }
        public string idDispensador { get; set; }
        public int numeroDispensadorLocal { get; set; }
        public int idGrado { get; set; }
        public int numeroGradoLocal { get; set; }
        public int idPosicion { get; set; }
        public int numeroPosicionLocal { get; set; }
        public string familiaProducto { get; set; }
        public int idTanque { get; set; }
        public int numeroTanqueLocal { get; set; }
        /// <summary>
        /// idNivelPrecio is the key and nivelPrecio the level's number, as in
        /// PrecioProductoProgramado.
        /// </summary>
        public int idNivelPrecio { get; set; }
        public int nivelPrecio { get; set; }
        public decimal precio { get; set; }
        public bool activo { get; set; }
    }
}
