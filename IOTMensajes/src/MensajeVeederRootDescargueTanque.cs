using System;

namespace IOTMensajes
{
    /// <summary>
    /// Descargue (entrega de combustible) en un tanque, reportado por la consola Veeder-Root.
    /// </summary>
    public class MensajeVeederRootDescargueTanque
    {
        public int idEstacion { get; set; }
        public int numeroTanqueVeederRoot { get; set; }
        public DateTime fechaInicial { get; set; }
        public DateTime fechaFinal { get; set; }
        public decimal volumenInicial { get; set; }
        public decimal volumenFinal { get; set; }
        public decimal alturaInicial { get; set; }
        public decimal alturaFinal { get; set; }
    }
}
