/*
 * Plain data holders with no logic: a Satelite authorization, a balance query, and the small
 * nested parts of loyalty responses, where each failure type wraps an ErroresModel whose
 * valDescError holds the error text.
 */
using System;

namespace IOTWebClient.Satelite
{
    // Modelos de Satelite que SateliteService, FidelidadService y CreditoBL usan y que no
    // estaban en el codigo. Los de respuesta de fidelizacion se leen con JsonService
    // (DataContractJsonSerializer, clases sin atributos): los nombres son las llaves JSON.

    public class AutorizacionSateliteModel
    {
        public long NumeroAutorizacionSatelite { get; set; }
        public long IdAutorizacion { get; set; }
        public DateTime FechaIngreso { get; set; }
        /// <summary>
        /// Money here is double, while ConsultaSaldoMEModel uses decimal, so moving values between
        /// the two needs an explicit conversion.
        /// </summary>
        public double Saldo { get; set; }
        public double CreditoMaximo { get; set; }
        public double IvaImplicito { get; set; }
        public double ValorAutorizadoDinero { get; set; }
        public double ValorAutorizadoVolumen { get; set; }
        public string Nombre { get; set; }
        public string NitSatelite { get; set; }
        public string Placa { get; set; }
        public string Mensaje { get; set; }
        public int IdFormaPago { get; set; }
        public bool InformacionAdicional { get; set; }
    }

    public class ConsultaSaldoMEModel
    {
        public string Serial { get; set; }
        public decimal SaldoDisponible { get; set; }
        public decimal SaldoAprobacion { get; set; }
        public string Placa { get; set; }
        public string NombreCliente { get; set; }
        public string NroTarjeta { get; set; }
        public string Mensaje { get; set; }
    }

    /// <summary>
    /// fechaTx is a string in all three context types, so DataContractJsonSerializer reads whatever
    /// date text arrives; a DateTime member would require that serializer's own date format.
    /// </summary>
    public class ContextoRespuestaTipoModel
    {
        public string fechaTx { get; set; }
    }

    public class ContextoRespuestaTipoAcumularModel
    {
        public string fechaTx { get; set; }
    }

    public class ContextoRespuestaTipoValidaVaucherModel
    {
        public string fechaTx { get; set; }
    }

    public class AcumulaRedimeClienteResModel
    {
        public string nombreCliente { get; set; }
    }

    public class AcumulaRedimeClienteResLifeMilesModel
    {
        public string descResponse { get; set; }
        public string nombreCliente { get; set; }
    }

    public class AcumulaReclamClienteResModel
    {
        public string descResponse { get; set; }
    }

    public class ErroresModel
    {
        public string valDescError { get; set; }
    }

    public class FalloTipoModel
    {
        /// <summary>
        /// A single object, not a list, so a JSON array under "errores" would not bind to this
        /// member.
        /// </summary>
        public ErroresModel errores { get; set; }
    }

    public class FalloTipoValidaVoucherModel
    {
        public ErroresModel errores { get; set; }
    }

    public class FalloTipoValidaVoucherErrorModel
    {
        public ErroresModel errores { get; set; }
    }
}
