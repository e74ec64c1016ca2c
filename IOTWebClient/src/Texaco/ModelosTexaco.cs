/*
 * Plain data classes for the Texaco JSON exchange. TexacoService fills the three Solicitud classes
 * and serializes them with Newtonsoft.Json as POST bodies. It deserializes replies into
 * AutorizacionTexacoModel or OperacionTexacoModel. Renaming or retyping a property changes the
 * wire format that the server has to match.
 */
using System;

namespace IOTWebClient.Texaco
{
    // Modelos JSON del protocolo Texaco descrito en TexacoService.cs (nombres = llaves JSON).

    public class AutorizacionTexacoModel
    {
        /// <summary>
        /// Greater than zero means approved and zero means rejected. TexacoService also returns 0,
        /// with a Mensaje starting "Error Texaco: ", when the call or the parsing throws. So zero
        /// covers both a rejection and a failed call, and only Mensaje tells them apart.
        /// </summary>
        public int NumeroAutorizacionTexaco { get; set; }
        public string Mensaje { get; set; }
        public string NombreCliente { get; set; }
        public string Placa { get; set; }
        public decimal PPUTexaco { get; set; }
        public double ValorAutorizacion { get; set; }
    }

    /// <summary>
    /// Respuesta de RegistrarVentaCombustible y LiberarCupo.
    /// </summary>
    public class OperacionTexacoModel
    {
        /// <summary>
        /// EnviarOperacion reports success only when this is true. A body that deserializes to null
        /// also counts as a failure.
        /// </summary>
        public bool Exitoso { get; set; }
        public string Mensaje { get; set; }
    }

    public class SolicitudAutorizacionTexacoModel
    {
        public string Usuario { get; set; }
        public string Cuenta { get; set; }
        public int CodigoProducto { get; set; }
        public int Kilometraje { get; set; }
        public string IdentificadorWeb { get; set; }
        public string TipoIdentificador { get; set; }
        public string Placa { get; set; }
    }

    public class SolicitudVentaTexacoModel
    {
        public string Usuario { get; set; }
        public string Cuenta { get; set; }
        public int CodigoProducto { get; set; }
        /// <summary>
        /// This is a string here, unlike the int NumeroAutorizacionTexaco in the authorization
        /// reply, so it is sent as a JSON string taken from the sale's numeroAutorizacionOnLine.
        /// </summary>
        public string NumeroAutorizacion { get; set; }
        public int IdVentaLocal { get; set; }
        public DateTime FechaInicial { get; set; }
        public DateTime FechaFinal { get; set; }
        public int Posicion { get; set; }
        public int Manguera { get; set; }
        public decimal Volumen { get; set; }
        public decimal Dinero { get; set; }
        public decimal Precio { get; set; }
        public int Kilometraje { get; set; }
        public string Placa { get; set; }
        public string IdentificadorWeb { get; set; }
        public int Turno { get; set; }
        public string CedulaIslero { get; set; }
    }

    public class SolicitudLiberarCupoTexacoModel
    {
        public string Usuario { get; set; }
        public string Cuenta { get; set; }
        public string NumeroAutorizacion { get; set; }
    }
}
