/*
 * A dispenser with its island, network and display settings, holding its Posicion list so the
 * dispenser and its positions travel together.
 */
using System;
using System.Collections.Generic;

namespace Entidades
{
    public class Dispensador
    {
        public string idDispensador { get; set; }
        public int idIsla { get; set; }
        public int idEstacion { get; set; }
        public int numeroIslaLocal { get; set; }
        public int numeroDispensadorLocal { get; set; }
        public string marca { get; set; }
        public string modelo { get; set; }
        public bool activo { get; set; }
        public string ipLocal { get; set; }
        public int digitosDinero { get; set; }
        public bool PPUx10 { get; set; }
        public decimal ProximoServicio { get; set; }
        /// <summary>
        /// Null until assigned; each Posicion repeats idDispensador and numeroDispensadorLocal
        /// back.
        /// </summary>
        public List<Posicion> posicionesList { get; set; }
    }
}
