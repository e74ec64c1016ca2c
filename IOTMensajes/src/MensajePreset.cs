using System;

namespace IOTMensajes
{
    /// <summary>
    /// Programación (preset) de una venta enviada desde la terminal del islero.
    /// </summary>
    public class MensajePreset
    {
        public int idEstacion { get; set; }
        public int numeroTerminalLocal { get; set; }
        public int numeroPosicionLocal { get; set; }
        public int numeroGradoLocal { get; set; }
        public int idIslero { get; set; }
        public DateTime fechaInicioTurno { get; set; }
        public string tipoProgramacion { get; set; }
        public decimal valorProgramado { get; set; }
        public string placa { get; set; }
        public int kilometraje { get; set; }
    }
}
