/*
 * A shift record with local and global ids, the islero's id, cedula and names, the island number,
 * and opening and closing times.
 */
using System;

namespace Entidades
{
    public class Turno
    {
        public int idTurnoLocal { get; set; }
        public string cedula { get; set; }
        public int idTurno { get; set; }
        public int idIslero { get; set; }
        public int numeroIslaLocal { get; set; }
        public string nombres { get; set; }
        public string apellidos { get; set; }
        public DateTime fechaApertura { get; set; }
        /// <summary>
        /// fechaCierre is a non-nullable DateTime, so a shift without a close time holds
        /// DateTime.MinValue unless set.
        /// </summary>
        public DateTime fechaCierre { get; set; }
    }
}
