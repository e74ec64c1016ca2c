/*
 * Data holder for a programmed fuel sale: station, terminal, position and grade ids with their
 * local numbers, plate and mileage, islero, loyalty identification and points, and the programmed
 * amount and price.
 */
using System;

namespace Entidades
{
    public class ProgramacionVenta
    {
        public DateTime FechaProgramacion { get; set; }
        public DateTime FechaInicioTurno { get; set; }
        /// <summary>
        /// FechaInicioTurnoCerrada is a separate value from FechaInicioTurno; both default to
        /// DateTime.MinValue if never set.
        /// </summary>
        public DateTime FechaInicioTurnoCerrada { get; set; }
        public int IdEstacion { get; set; }
        public int IdProgramacionTerminal { get; set; }
        public int NumeroTerminalLocal { get; set; }
        public int Kilometraje { get; set; }
        public int IdPosicion { get; set; }
        public int NumeroPosicionLocal { get; set; }
        public int IdGrado { get; set; }
        public int NumeroGradoLocal { get; set; }
        public int IdIslero { get; set; }
        public int IdAutorizacionOnLine { get; set; }
        public int PointsEarned { get; set; }
        public int PuntosRedimidosFidelidad { get; set; }
        public int IdProgramacionVenta { get; set; }
        public string IdTipoProgramacion { get; set; }
        public string Placa { get; set; }
        public string IdDispensador { get; set; }
        public string IdTipoTransaccion { get; set; }
        public string IdentificadorWeb { get; set; }
        public string IdTipoIdentificacionFidelidad { get; set; }
        public string IdentificacionFidelidad { get; set; }
        public string IdTipoSistemaFedelidad { get; set; }
        /// <summary>
        /// ValorProgramado and Precio are decimal, so amounts keep exact base-10 digits.
        /// </summary>
        public decimal ValorProgramado { get; set; }
        public decimal Precio { get; set; }
    }
}
