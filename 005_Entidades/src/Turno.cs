using System;

namespace Entidades
{
    public class Turno
    {
        public int idTurnoLocal { get; set; }
        public string cedula { get; set; }
    }
}
