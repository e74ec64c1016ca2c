using System;

namespace Entidades
{
    /// <summary>Apertura de turno del islero en una isla (Islas.aspx).</summary>
    public class MensajeAbrirTurno
    {
        public int idIslero { get; set; }
        public int idIsla { get; set; }
    }
}
