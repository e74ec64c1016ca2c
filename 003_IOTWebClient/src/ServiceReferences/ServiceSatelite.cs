// Proxy cliente ASMX del integrador de Satelite (lo que guardaria el codigo generado por la
// referencia web "ServiceSatelite"), escrito a partir de sus llamadores en
// Satelite/SateliteService.cs, que solo invocan ConsultaSaldoME.
// SOAP 1.1 document/literal, espacio de nombres http://GNC.CDC/ServiciosVentaGasSL,
// SOAPAction "http://GNC.CDC/ServiciosVentaGasSL/ConsultaSaldoME"; el parametro "solicitud" lleva
// el JSON cifrado con DesEncryptor.EncryptAES256 y la respuesta es un TarjetaMEResponse.
// Url por defecto: appSettings "IOTWebClient.ServiceSatelite.Integrator" o
// http://127.0.0.1:8093/secureservice/integrator.asmx (SateliteService la reemplaza al llamar).
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace IOTWebClient.ServiceSatelite
{
    [WebServiceBinding(Name = "IntegratorSoap", Namespace = "http://GNC.CDC/ServiciosVentaGasSL")]
    public class Integrator : SoapHttpClientProtocol
    {
        public Integrator()
        {
            string url = ConfigurationManager.AppSettings["IOTWebClient.ServiceSatelite.Integrator"];
            Url = string.IsNullOrEmpty(url) ? "http://127.0.0.1:8093/secureservice/integrator.asmx" : url;
        }

        [SoapDocumentMethod("http://GNC.CDC/ServiciosVentaGasSL/ConsultaSaldoME", RequestNamespace = "http://GNC.CDC/ServiciosVentaGasSL", ResponseNamespace = "http://GNC.CDC/ServiciosVentaGasSL", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public TarjetaMEResponse ConsultaSaldoME(string solicitud)
        {
            object[] resultados = Invoke("ConsultaSaldoME", new object[] { solicitud });
            return (TarjetaMEResponse)resultados[0];
        }
    }

    [XmlType(Namespace = "http://GNC.CDC/ServiciosVentaGasSL")]
    public class TarjetaMEResponse
    {
        public string Mensaje { get; set; }
        public decimal SaldoDisponible { get; set; }
        public decimal SaldoAprobacion { get; set; }
        public string Placa { get; set; }
        public string NombreCliente { get; set; }
        public string NroTarjeta { get; set; }
    }
}
