// Proxy cliente ASMX de TEFCloud de Credibanco (lo que guardaria el codigo generado por la
// referencia web "ServiceTEFCloud"), escrito a partir de sus llamadores en
// Credibanco/CredibancoService.cs. Todas las operaciones reciben y devuelven texto.
// SOAP 1.1 document/literal, espacio de nombres http://tempuri.org/, SOAPAction
// "http://tempuri.org/<Operacion>", parametros con los nombres de abajo.
// Url por defecto: appSettings "IOTWebClient.ServiceTEFCloud.TEFCloud" o
// http://127.0.0.1:8094/TEFCloud.asmx.
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace IOTWebClient.ServiceTEFCloud
{
    [WebServiceBinding(Name = "TEFCloudSoap", Namespace = "http://tempuri.org/")]
    public class TEFCloud : SoapHttpClientProtocol
    {
        public TEFCloud()
        {
            string url = ConfigurationManager.AppSettings["IOTWebClient.ServiceTEFCloud.TEFCloud"];
            Url = string.IsNullOrEmpty(url) ? "http://127.0.0.1:8094/TEFCloud.asmx" : url;
        }

        [SoapDocumentMethod("http://tempuri.org/Token", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string Token(string codigoUnico, string usuario, string pass)
        {
            return (string)Invoke("Token", new object[] { codigoUnico, usuario, pass })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DatosCompra", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string DatosCompra(string codigoUnico, string idTransaccion, string data, string token, string sobreescribir)
        {
            return (string)Invoke("DatosCompra", new object[] { codigoUnico, idTransaccion, data, token, sobreescribir })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/DatosAnulacion", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string DatosAnulacion(string codigoUnico, string idTransaccion, string data, string token, string numFactura)
        {
            return (string)Invoke("DatosAnulacion", new object[] { codigoUnico, idTransaccion, data, token, numFactura })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/Respuesta", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string Respuesta(string codigoUnico, string idTransaccion, string token)
        {
            return (string)Invoke("Respuesta", new object[] { codigoUnico, idTransaccion, token })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/BorrarTransaccion", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string BorrarTransaccion(string codigoUnico, string idTransaccion, string token)
        {
            return (string)Invoke("BorrarTransaccion", new object[] { codigoUnico, idTransaccion, token })[0];
        }
    }
}
