using System;

namespace IOTMensajes
{
    /// <summary>
    /// Lectura de un tanque enviada por la consola Veeder-Root.
    /// </summary>
    public class MensajeAlturaTanque
    {
        public int numeroTanqueVeederRoot { get; set; }
        public DateTime fechaMedicion { get; set; }
        public decimal altura { get; set; }
        public decimal alturaAgua { get; set; }
        public decimal volumen { get; set; }
        public decimal temperatura { get; set; }
    }
}
