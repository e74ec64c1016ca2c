// Proxy cliente ASMX de TEFCloud de Credibanco (lo que guardaria el codigo generado por la
// referencia web "ServiceTEFCloud"), escrito a partir de sus llamadores en
// Credibanco/CredibancoService.cs. Todas las operaciones reciben y devuelven texto.
// SOAP 1.1 document/literal, espacio de nombres http://tempuri.org/, SOAPAction
// "http://tempuri.org/<Operacion>", parametros con los nombres de abajo.
// Url por defecto: appSettings "IOTWebClient.ServiceTEFCloud.TEFCloud" o
// http://127.0.0.1:8094/TEFCloud.asmx.
// Deriva de ProtocoloSoap (ver alli por que no de SoapHttpClientProtocol).
using System.Configuration;
using System.Xml;

namespace IOTWebClient.ServiceTEFCloud
{
    public class TEFCloud : ProtocoloSoap
    {
        private const string Ns = "http://tempuri.org/";

        public TEFCloud()
        {
            string url = ConfigurationManager.AppSettings["IOTWebClient.ServiceTEFCloud.TEFCloud"];
            Url = string.IsNullOrEmpty(url) ? "http://127.0.0.1:8094/TEFCloud.asmx" : url;
        }

        private string Texto(string pOperacion, params string[] pParametros)
        {
            XmlElement resultado = Invocar(Ns + pOperacion, Ns, pOperacion, pParametros);
            return resultado == null ? null : resultado.InnerText;
        }

        public string Token(string codigoUnico, string usuario, string pass)
        {
            return Texto("Token", "codigoUnico", codigoUnico, "usuario", usuario, "pass", pass);
        }

        public string DatosCompra(string codigoUnico, string idTransaccion, string data, string token, string sobreescribir)
        {
            return Texto("DatosCompra", "codigoUnico", codigoUnico, "idTransaccion", idTransaccion, "data", data, "token", token, "sobreescribir", sobreescribir);
        }

        public string DatosAnulacion(string codigoUnico, string idTransaccion, string data, string token, string numFactura)
        {
            return Texto("DatosAnulacion", "codigoUnico", codigoUnico, "idTransaccion", idTransaccion, "data", data, "token", token, "numFactura", numFactura);
        }

        public string Respuesta(string codigoUnico, string idTransaccion, string token)
        {
            return Texto("Respuesta", "codigoUnico", codigoUnico, "idTransaccion", idTransaccion, "token", token);
        }

        public string BorrarTransaccion(string codigoUnico, string idTransaccion, string token)
        {
            return Texto("BorrarTransaccion", "codigoUnico", codigoUnico, "idTransaccion", idTransaccion, "token", token);
        }
    }
}
