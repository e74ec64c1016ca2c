/*
 * A dispenser position with its dispenser and island given by id and local number, its grade
 * count, and int device numbers for ibutton, printer, tag and band.
 */
using System;

namespace Entidades
{
    public class Posicion
    {
        public int idPosicion { get; set; }
        public int numeroPosicionLocal { get; set; }
        public int numeroGrados { get; set; }
        public bool activo { get; set; }
        public string idDispensador { get; set; }
        public int numeroDispensadorLocal { get; set; }
        public int idIsla { get; set; }
        public int numeroIslaLocal { get; set; }
        public int noIbutton { get; set; }
        public int noImpresora { get; set; }
        public int noTag { get; set; }
        public int noBanda { get; set; }
        public int multipo15Posicion { get; set; }
    }
}
