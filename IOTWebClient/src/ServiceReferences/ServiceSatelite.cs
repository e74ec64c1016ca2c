// Proxy cliente ASMX del integrador de Satelite (lo que guardaria el codigo generado por la
// referencia web "ServiceSatelite"), escrito a partir de sus llamadores en
// Satelite/SateliteService.cs, que solo invocan ConsultaSaldoME.
// SOAP 1.1 document/literal, espacio de nombres http://GNC.CDC/ServiciosVentaGasSL,
// SOAPAction "http://GNC.CDC/ServiciosVentaGasSL/ConsultaSaldoME"; el parametro "solicitud" lleva
// el JSON cifrado con DesEncryptor.EncryptAES256 y la respuesta es un TarjetaMEResponse.
// Url por defecto: appSettings "IOTWebClient.ServiceSatelite.Integrator" o
// http://127.0.0.1:8093/secureservice/integrator.asmx (SateliteService la reemplaza al llamar).
// Deriva de ProtocoloSoap (ver alli por que no de SoapHttpClientProtocol).
using System.Configuration;
using System.Xml;
using System.Xml.Serialization;

namespace IOTWebClient.ServiceSatelite
{
    public class Integrator : ProtocoloSoap
    {
        private const string Ns = "http://GNC.CDC/ServiciosVentaGasSL";

        public Integrator()
        {
            string url = ConfigurationManager.AppSettings["IOTWebClient.ServiceSatelite.Integrator"];
            Url = string.IsNullOrEmpty(url) ? "http://127.0.0.1:8093/secureservice/integrator.asmx" : url;
        }

        public TarjetaMEResponse ConsultaSaldoME(string solicitud)
        {
            XmlElement resultado = Invocar(Ns + "/ConsultaSaldoME", Ns, "ConsultaSaldoME", "solicitud", solicitud);
            if (resultado == null)
                return null;
            XmlSerializer serializador = new XmlSerializer(typeof(TarjetaMEResponse), new XmlRootAttribute("ConsultaSaldoMEResult") { Namespace = Ns });
            return (TarjetaMEResponse)serializador.Deserialize(new XmlNodeReader(resultado));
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
