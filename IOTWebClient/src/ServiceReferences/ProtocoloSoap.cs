// Base de los proxies ASMX (ServiceSatelite.Integrator, ServiceTEFCloud.TEFCloud): SOAP 1.1
// document/literal envuelto sobre HttpWebRequest, con la forma publica del proxy generado (Url,
// Credentials, Timeout). No deriva de System.Web.Services.Protocols.SoapHttpClientProtocol porque,
// bajo Mono, construirlo en un proceso que no es ASP.NET (el ejemplo, las pruebas, los procesos de
// sincronizacion) cambia el sistema de configuracion del proceso al de System.Web y desde ese momento
// ConfigurationManager deja de ver el App.config (appSettings y system.serviceModel).
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace IOTWebClient
{
    public abstract class ProtocoloSoap
    {
        public string Url { get; set; }
        public ICredentials Credentials { get; set; }
        public int Timeout { get; set; } = 100000;

        /// <summary>
        /// Envia la operacion pOperacion del espacio de nombres pNamespace con sus parametros (pares
        /// nombre, valor) y devuelve el elemento {pOperacion}Result de la respuesta (null si no viene).
        /// Una falla SOAP o un error HTTP sin sobre llegan como excepcion.
        /// </summary>
        protected XmlElement Invocar(string pAccion, string pNamespace, string pOperacion, params string[] pParametros)
        {
            StringBuilder sobre = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><")
                .Append(pOperacion).Append(" xmlns=\"").Append(pNamespace).Append("\">");
            for (int i = 0; i + 1 < pParametros.Length; i += 2)
                if (pParametros[i + 1] != null)
                    sobre.Append("<").Append(pParametros[i]).Append(">").Append(SecurityElement.Escape(pParametros[i + 1])).Append("</").Append(pParametros[i]).Append(">");
            sobre.Append("</").Append(pOperacion).Append("></soap:Body></soap:Envelope>");
            byte[] datos = Encoding.UTF8.GetBytes(sobre.ToString());

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.Headers["SOAPAction"] = "\"" + pAccion + "\"";
            request.Timeout = Timeout;
            request.Credentials = Credentials;
            using (Stream stream = request.GetRequestStream())
                stream.Write(datos, 0, datos.Length);
            XmlDocument respuesta = new XmlDocument();
            try
            {
                using (WebResponse response = request.GetResponse())
                    respuesta.Load(response.GetResponseStream());
            }
            catch (WebException ex) when (ex.Response != null && (ex.Response.ContentType ?? "").Contains("xml"))
            {
                using (WebResponse response = ex.Response)
                    respuesta.Load(response.GetResponseStream());
                XmlNode falla = respuesta.SelectSingleNode("//*[local-name()='Fault']/*[local-name()='faultstring']");
                throw new InvalidOperationException(falla == null ? ex.Message : falla.InnerText, ex);
            }
            XmlNamespaceManager ns = new XmlNamespaceManager(respuesta.NameTable);
            ns.AddNamespace("r", pNamespace);
            return (XmlElement)respuesta.SelectSingleNode("//r:" + pOperacion + "Response/r:" + pOperacion + "Result", ns);
        }
    }
}
