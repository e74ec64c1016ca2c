/*
 * Sends fuel sales, supply authorizations, authorization releases and card balance queries to a
 * remote service, and turns its replies into model objects or out strings. Each public operation
 * builds a JSON string by concatenation, escaping free text through TextoJson, and encrypts it
 * with DesEncryptor.EncryptAES256. Most operations then wrap the ciphertext in a hand-built SOAP
 * envelope and POST it with RestSharp to a URL read from app settings, then read the reply XML by
 * tag name; the balance query goes through the Integrator proxy instead. The network and parsing
 * steps sit inside try blocks, so their failures come back as unsuccessful results rather than
 * exceptions. The only state shared between calls is the credentials, URL and hour offset set by
 * the constructor.
 */
using IOTWebClient.ServiceSatelite;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Net;
using System.Runtime.Serialization;
using System.Xml;
using RestSharp;

namespace IOTWebClient.Satelite
{
    /// <summary>
    /// Holds no per-call state, so one instance can serve any sequence of calls; each method builds
    /// its own client, request and result.
    /// </summary>
    public class SateliteService
    {
        /// <summary>
        /// Credentials are passed to the Integrator proxy as a NetworkCredential in every method
        /// that creates one.
        /// </summary>
        private string _PasswordWS;
        private string _UsuarioWS;
        /// <summary>
        /// Read once from app settings; ConfigurationManager.AppSettings yields null when the key
        /// is absent.
        /// </summary>
        private string _urlWS;
        /// <summary>
        /// Hour offset added to UtcNow for request and response timestamps; -5 matches the "-05:00"
        /// suffix appended to sale dates in the JSON.
        /// </summary>
        private int _zonaHoraria;
        object operacionSatelite;

        /// <summary>
        /// Fixes the credentials and offset, and reads the proxy URL from configuration at
        /// construction time, so later changes to that setting are not picked up by an existing
        /// instance.
        /// </summary>
        public SateliteService()
        {
            _PasswordWS = "<password>";
            _UsuarioWS = "usuario.ejemplo";
            _urlWS = ConfigurationManager.AppSettings["IOTWebClient.ServiceSatelite.Integrator"];
            _zonaHoraria = -5;
        }

        /// <summary>
        /// Registers a completed sale and reports the outcome in an OperacionSateliteModel. The
        /// payment list is built first, then the sale JSON; that JSON is encrypted and posted
        /// inside a RegistrarVentaGasSL envelope. The text of the RegistrarVentaGasSLResult element
        /// decides success. Request and response timestamps, the request JSON and the reply text or
        /// exception message are all recorded on the returned model.
        /// </summary>
        public OperacionSateliteModel InsertarVenta(Entidades.Venta pVenta, int pIdAutorizacionOnLine, string pCodigoDispensadorEDS, int CodigoProductoQuadator, int pFormaPagoAutorizada, int idCorteLocal)
        {
            OperacionSateliteModel osm = new OperacionSateliteModel()
            {
                FechaPeticion = System.DateTime.UtcNow.AddHours(this._zonaHoraria)
            };
            string jsonMovs = string.Empty;
            string fp = "";
            decimal VenFP = 0;
            // Only the VOULM and LIFEM payment codes become explicit entries (ids 32 and 31); any
            // other code is ignored here and its amount falls into the remainder entry below.
            foreach (Entidades.PagoVenta f in pVenta.pagosVenta)
            {
                if (f.idFormaPago == "VOULM") //Forma de Pago Vales
                {
                    fp = fp + "{\"IFP\":\"32\",\"VFP\":\"" + f.valor.ToString() + "\",\"AFP\":\"" + TextoJson(f.referenciaPago) + "\"},";
                    VenFP += f.valor;
                    // Once any voucher or Lifemiles payment is present, the remainder entry is
                    // reported with form-of-payment id 4, whatever the caller passed in.
                    pFormaPagoAutorizada = 4;
                }
                else if (f.idFormaPago == "LIFEM") //Forma de Pago Lifemiles
                {
                    fp = fp + "{\"IFP\":\"31\",\"VFP\":\"" + f.valor.ToString() + "\",\"AFP\":\"\"},";
                    VenFP += f.valor;
                    pFormaPagoAutorizada = 4;
                }
            }
            // Example: dinero 50000 with one 20000 voucher gives an IFP 32 entry for 20000
            // followed by an IFP 4 entry for 30000. When the listed payments reach or exceed the
            // total, no remainder is added and the dangling comma is trimmed instead; with no
            // payments and a zero total, FP becomes an empty array.
            if (VenFP < pVenta.dinero)
            {
                fp = fp + "{\"IFP\":\"" + pFormaPagoAutorizada.ToString() + "\",\"VFP\":\"" + (pVenta.dinero - VenFP).ToString() + "\",\"AFP\":\"\"}";
            }
            else
            {
                fp = fp.TrimEnd(',');
            }
            // A zero shift id is sent as 1, so IT in the JSON is never 0.
            if (idCorteLocal == 0)
            {
                idCorteLocal = 1;
            }
            try
            {
                // Dates use the sortable "s" format with "-05:00" appended. NM is the local grade
                // plus one, so local grade 0 goes out as 1. Only PV and VV have commas replaced
                // with dots, e.g. a price printed as 9,5 is sent as 9.5. Free-text fields pass
                // through TextoJson so quotes and backslashes stay valid inside the literal
                // quotes.
                jsonMovs = "{\"IP\":\"" + TextoJson(pCodigoDispensadorEDS) + "\",\"F\":\"" + pVenta.fechaFinal.ToString("s") + "-05:00\",\"II\":\"1\",\"IT\":\"" + idCorteLocal.ToString() + "\",\"R\":\"" + pVenta.idVentaLocal.ToString() + "\",\"PR\":\"" + CodigoProductoQuadator.ToString() + "\",\"NC\":\"" + pVenta.numeroPosicionLocal.ToString() + "\",\"NM\":\"" + (pVenta.numeroGradoLocal + 1).ToString() + "\",\"ER\":\"false\",\"P\":\"" + TextoJson(pVenta.placa) + "\",\"IR\":\"" + TextoJson(pVenta.identificadorWeb) + "\",\"V\":\"" + pVenta.dinero.ToString() + "\",\"VD\":\"0\",\"VM\":\"0\",\"FIV\":\"" + pVenta.fechaInicial.ToString("s") + "-05:00\",\"PV\":\"" + pVenta.precio.ToString().Replace(',', '.') + "\",\"VV\":\"" + pVenta.volumen.ToString().Replace(',', '.') + "\",\"FP\":[" + fp + "],\"LIS\":\"" + pVenta.dineroInicial.ToString() + "\",\"LFS\":\"" + pVenta.dineroFinal.ToString() + "\",\"IA\":\"" + TextoJson(Convert.ToString(pVenta.numeroAutorizacionOnLine)) + "\",\"NT\":\"" + 1.ToString() + "\",\"KV\":\"" + pVenta.kilometraje.ToString() + "\",\"VII\":\"" + 0.ToString() + "\"}";
                osm.PeticionJson = jsonMovs;
                //----------Inist Peticion Satelite----------                
                ServiceSatelite.Integrator proxyWebService = new Integrator();
                DesEncryptor des = new DesEncryptor();
                proxyWebService.Credentials = new System.Net.NetworkCredential(_UsuarioWS, _PasswordWS);
                proxyWebService.Url = _urlWS;
                string resp = "";

                //Llamado alternativo a satélite
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                // Setting ServicePointManager.SecurityProtocol affects the whole process, not just
                // this request, and it is applied before the RestSharp call is made.
                var baseUrlSatelite = ConfigurationManager.AppSettings["UrlSateliteVenta"];
                // The encrypted string is inserted as the text of VentaGasSL without XML escaping,
                // so the envelope stays valid only while the encryptor's output contains no
                // XML-special characters.
                string jsonMovsEncripted = des.EncryptAES256(jsonMovs);
                var client = new RestClient(baseUrlSatelite);
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("user_key", "<user_key>");
                request.AddHeader("Content-Type", "application/xml");
                request.AddHeader("Cookie", "<cookie>");
                request.AddParameter("application/xml", "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:ser=\"http://GNC.CDC/ServiciosVentaGasSL\">\n   <soapenv:Header/>\n   <soapenv:Body>\n      <ser:RegistrarVentaGasSL>\n         <!--Optional:-->\n         <ser:VentaGasSL>" + jsonMovsEncripted + "</ser:VentaGasSL>\n      </ser:RegistrarVentaGasSL>\n   </soapenv:Body>\n</soapenv:Envelope>", ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                var doc = new XmlDocument();
                doc.LoadXml(response.Content);
                var responseXmlDoc2 = new XmlDocument();
                // LoadXml throws when the reply body is empty or not XML; that lands in the catch
                // block and yields Exitosa false with the parser's message.
                responseXmlDoc2.LoadXml(response.Content);

                // If several result elements appear, the last one wins; if none appear, resp stays
                // empty and the sale is reported as not successful.
                foreach (XmlElement item in responseXmlDoc2.GetElementsByTagName("RegistrarVentaGasSLResult"))
                {
                    resp = item.InnerText;
                }

                // The response time is taken after parsing, so it also covers XML loading time.
                osm.FechaRespuesta = System.DateTime.UtcNow.AddHours(this._zonaHoraria);

                // The comparison ignores case, so "ok" or "Ok" also count as success; any other
                // text, including an empty one, is stored as the failure reason.
                if (resp.ToUpper() == "OK")
                {
                    osm.Respuesta = resp;
                    osm.IdTipoOperacion = "VENTA";
                    osm.Exitosa = true;
                    return osm;
                }
                else
                {
                    osm.Respuesta = resp;
                    osm.IdTipoOperacion = "VENTA";
                    osm.Exitosa = false;
                    return osm;
                }
            }
            catch (System.Exception ex)
            {
                // Any failure after the payment list is built lands here, including network
                // errors, invalid XML and exceptions from the encryptor.
                osm.FechaRespuesta = System.DateTime.UtcNow.AddHours(this._zonaHoraria);
                osm.Respuesta = ex.Message;
                osm.IdTipoOperacion = "VENTA";
                osm.Exitosa = false;
                return osm;
            }
        }

        /// <summary>
        /// Asks the remote service to release an authorization and returns true only when the
        /// LiberarAutorizacionesSLResult text equals OK in any case. The request JSON is exposed
        /// through jsonEnvio and the reply text, or the exception message on failure, through
        /// jsonRespuesta. Both out values start empty so they are assigned on every path.
        /// </summary>
        public bool LiberarAutorizacion(int pNumeroAutorizacionSatelite, int pCodigoEdsSatelite, out string jsonEnvio, out string jsonRespuesta)
        {            
            jsonEnvio = "";
            jsonRespuesta = "";
            // This timestamp uses local time, unlike the offset UTC times used by the sale and
            // authorization methods.
            OperacionSateliteModel osm = new OperacionSateliteModel()
            {
                FechaPeticion = System.DateTime.Now
            };
            string jsonMovs = string.Empty;

            try
            {
                // Both values are integers, so no escaping is needed; they are still sent as
                // quoted strings.
                jsonMovs = "{\"IA\":\"" + pNumeroAutorizacionSatelite.ToString() + "\",\"CODEDS\":\"" + pCodigoEdsSatelite.ToString() + "\"}";

                osm.PeticionJson = jsonMovs;
                jsonEnvio = jsonMovs;
                //----------Inist Peticion Satelite----------                
                ServiceSatelite.Integrator proxyWebService = new Integrator();
                DesEncryptor des = new DesEncryptor();
                proxyWebService.Credentials = new System.Net.NetworkCredential(_UsuarioWS, _PasswordWS);
                proxyWebService.Url = _urlWS;

                //aqui se hace la llamada al endpoint
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                var client = new RestClient(ConfigurationManager.AppSettings["UrlSateliteLiberacion"]);
                string jsonMovsEncripted = des.EncryptAES256(jsonMovs);
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("user_key", "<user_key>");
                request.AddHeader("Content-Type", "application/xml");
                request.AddHeader("Cookie", "<cookie>");
                request.AddParameter("application/xml", "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:ser=\"http://GNC.CDC/ServiciosVentaGasSL\">\n   <soapenv:Header/>\n   <soapenv:Body>\n      <ser:LiberarAutorizacionesSL>\n         <!--Optional:-->\n         <ser:autorizacionesLibres>" + jsonMovsEncripted + "</ser:autorizacionesLibres>\n      </ser:LiberarAutorizacionesSL>\n   </soapenv:Body>\n</soapenv:Envelope>", ParameterType.RequestBody);

                IRestResponse response = client.Execute(request);

                //aqui se convierte la respuesta a string
                var doc = new XmlDocument();
                doc.LoadXml(response.Content);
                var responseXmlDoc2 = new XmlDocument();
                responseXmlDoc2.LoadXml(response.Content);

                XmlNodeList elemList;

                elemList = responseXmlDoc2.GetElementsByTagName("LiberarAutorizacionesSLResult");
                string resp = "";

                //si la respuesta es ok la respuesta sera OK
                foreach (XmlElement item in elemList)
                {
                    // As with sales, the last matching result element decides the outcome, and an
                    // absent element yields an empty reply and a false result.
                    resp = item.InnerText;
                }
                jsonRespuesta = resp;
                if (resp.ToUpper() == "OK")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                // jsonEnvio keeps whatever was set before the failure, so a network or XML error
                // still leaves the sent JSON available to the caller.
                jsonRespuesta = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Requests a supply authorization for a customer identifier at a dispenser and returns an
        /// AutorizacionSateliteModel. An authorization counts as granted when the reply message is
        /// OK or a nonzero authorization number comes back. In that case the missing money or
        /// volume limit is derived from the client price. Otherwise a zeroed model carrying the
        /// reply message is returned, and exceptions produce a zeroed model carrying the exception
        /// message.
        /// </summary>
        public AutorizacionSateliteModel AutorizacionSatelite(string pCodigoDispensadorEDS, int pCodigoProductoQuadator, decimal pPrecioCliente, int pKiometraje,
                                                   string pIdentificadorWeb, string pTipoIdentificador, string passwordCliente, string pPlaca, out string jsonEnvio, out string jsonRespuesta)
        {
            jsonEnvio = "";
            jsonRespuesta = "";
            
            // Identifier kinds are mapped to numeric codes: BANDA to 3, IBUTT to 1, CEDUL to 7.
            // Any other value, including one already numeric, is sent unchanged.
            if (pTipoIdentificador == "BANDA")
            {
                pTipoIdentificador = "3";
            }
            if (pTipoIdentificador == "IBUTT")
            {
                pTipoIdentificador = "1";
            }
            if (pTipoIdentificador == "CEDUL")
            {
                pTipoIdentificador = "7";
            }
            Rijndael rij = new Rijndael();
            // The password is encrypted before the try block, so an exception from
            // Rijndael.Encriptar propagates to the caller instead of becoming a failed model.
            passwordCliente = rij.Encriptar(passwordCliente);
            OperacionSateliteModel osm = new OperacionSateliteModel()
            {
                FechaPeticion = System.DateTime.UtcNow.AddHours(this._zonaHoraria)
            };
            string jsonMovs = string.Empty;

            try
            {
                // IP, PDV and KV are written as bare JSON numbers, unlike the quoted values in the
                // sale JSON. PDV has commas swapped for dots so a comma-decimal culture still
                // yields a valid number. PL is always sent empty.
                jsonMovs = "{\"PCC\":\"" + TextoJson(pCodigoDispensadorEDS) + "\",\"IP\":"
                    + pCodigoProductoQuadator.ToString() + ",\"PDV\":" + pPrecioCliente.ToString().Replace(',', '.')
                    + ",\"KV\":" + pKiometraje.ToString() + ",\"IB\":\"" + TextoJson(pIdentificadorWeb) + "\",\"NS\":\"" + TextoJson(passwordCliente) + "\",\"TI\":\"" + TextoJson(pTipoIdentificador) + "\",\"UI\":\"" + 0.ToString() + "\",\"PL\":\"" + "\"}";
                osm.PeticionJson = jsonMovs;
                jsonEnvio = jsonMovs;
                //----------Inist Peticion Satelite----------                
                IOTWebClient.ServiceSatelite.Integrator proxyWebService = new Integrator();
                DesEncryptor des = new DesEncryptor();
                proxyWebService.Credentials = new System.Net.NetworkCredential(_UsuarioWS, _PasswordWS);
                proxyWebService.Url = _urlWS;
                proxyWebService.Timeout = 15000;

                //Llamado alternativo a satélite

                var baseUrlSatelite = ConfigurationManager.AppSettings["UrlSateliteAutorizacion"];
                //para OSL
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                var bolBase64_osl = des.EncryptAES256(jsonMovs);
                var client = new RestClient(baseUrlSatelite);
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("user_key", "<user_key>");
                request.AddHeader("Content-Type", "application/xml");
                request.AddHeader("Cookie", "<cookie>");
                // The envelope is posted to the UrlSateliteAutorizacion setting; the reply body
                // must be XML, or LoadXml throws and the catch block returns the zeroed model.
                request.AddParameter("application/xml", "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" \nxmlns:ser=\"http://GNC.CDC/ServiciosVentaGasSL\">\n   <soapenv:Header/>\n   <soapenv:Body>\n      <ser:AutorizacionSuministroSL>\n         <!--Optional:-->\n         <ser:Solicitud>" + bolBase64_osl + "</ser:Solicitud>\n      </ser:AutorizacionSuministroSL>\n   </soapenv:Body>\n</soapenv:Envelope>", ParameterType.RequestBody); IRestResponse response = client.Execute(request);
                var responseXmlDoc = new XmlDocument();
                responseXmlDoc.LoadXml(response.Content);

                // DeserializarRespuesta returns a default model when any expected tag is missing
                // or unparsable, so the checks below rely on that model's defaults in that case.
                AutorizacionSateliteModel asm = DeserializarRespuesta(responseXmlDoc);

                // Either condition alone grants the authorization, so a nonzero IA with a non-OK
                // message is still treated as granted.
                if (asm.Mensaje.ToUpper() == "OK" || asm.NumeroAutorizacionSatelite != 0)
                {
                    // Builds a readable summary of the reply for the caller's log. A null Nombre
                    // or Placa would throw here and send control to the catch block.
                    jsonRespuesta = "CMD:" + asm.CreditoMaximo.ToString() + ", CMV:" + asm.ValorAutorizadoVolumen.ToString() +
                        ", IA:" + asm.NumeroAutorizacionSatelite.ToString() + ", IFP:" + asm.IdFormaPago.ToString() +
                        ", M:" + asm.Mensaje.ToString() + ", NC:" + asm.Nombre.ToString() + ", NI:" + asm.NitSatelite + ", P:" +
                        asm.Placa.ToString() + ", SD:" + asm.Saldo.ToString() + ", VII" + asm.IvaImplicito.ToString();
                    // Example: money 100000 with client price 10000 yields volume 10. Price goes
                    // through ToString and double.Parse under the same culture, so the round trip
                    // keeps its value. A zero price makes this division give infinity, or NaN when
                    // money is also zero.
                    if (asm.ValorAutorizadoVolumen == 0)
                    {
                        asm.ValorAutorizadoVolumen = asm.ValorAutorizadoDinero / double.Parse(pPrecioCliente.ToString());
                    }
                    // Runs after the volume fill, so when both limits are zero the volume becomes
                    // 0 and the money stays 0.
                    if (asm.ValorAutorizadoDinero == 0)
                    {
                        asm.ValorAutorizadoDinero = asm.ValorAutorizadoVolumen * double.Parse(pPrecioCliente.ToString());
                    }
                    // A fresh model is returned carrying the parsed fields plus the current local
                    // time; IdAutorizacion repeats the authorization number as a long.
                    AutorizacionSateliteModel asm1 = new AutorizacionSateliteModel()
                    {
                        NumeroAutorizacionSatelite = asm.NumeroAutorizacionSatelite,
                        FechaIngreso = System.DateTime.Now,
                        Saldo = (double)asm.Saldo,
                        CreditoMaximo = (double)asm.CreditoMaximo,
                        Nombre = asm.Nombre,
                        NitSatelite = asm.NitSatelite,
                        Placa = asm.Placa,
                        IvaImplicito = (double)asm.IvaImplicito,
                        ValorAutorizadoDinero = (double)asm.ValorAutorizadoDinero,
                        ValorAutorizadoVolumen = (double)asm.ValorAutorizadoVolumen,
                        IdFormaPago = asm.IdFormaPago,
                        Mensaje = asm.Mensaje,
                        IdAutorizacion = long.Parse(asm.NumeroAutorizacionSatelite.ToString())
                    };
                    return asm1;
                }
                else
                {
                    // A rejected reply keeps only the message, so callers can show the reason
                    // while every amount and identifier reads zero or empty.
                    AutorizacionSateliteModel asm2 = new AutorizacionSateliteModel()
                    {
                        NumeroAutorizacionSatelite = 0,
                        FechaIngreso = System.DateTime.Now,
                        Saldo = 0,
                        CreditoMaximo = 0,
                        Nombre = "",
                        NitSatelite = "",
                        Placa = "",
                        IvaImplicito = 0,
                        ValorAutorizadoDinero = 0,
                        ValorAutorizadoVolumen = 0,
                        IdFormaPago = 0,
                        Mensaje = asm.Mensaje,
                        IdAutorizacion = 0,
                        InformacionAdicional = false
                    };
                    return asm2;
                }
            }
            catch (System.Exception ex)
            {
                // Same zeroed shape as a rejection, but with the exception message in Mensaje.
                AutorizacionSateliteModel asm = new AutorizacionSateliteModel()
                {
                    NumeroAutorizacionSatelite = 0,
                    FechaIngreso = System.DateTime.Now,
                    Saldo = 0,
                    CreditoMaximo = 0,
                    Nombre = "",
                    NitSatelite = "",
                    Placa = "",
                    IvaImplicito = 0,
                    ValorAutorizadoDinero = 0,
                    ValorAutorizadoVolumen = 0,
                    IdFormaPago = 0,
                    Mensaje = ex.Message,
                    IdAutorizacion = 0,
                    InformacionAdicional = false
                };
                return asm;
            }
        }
        /// <summary>
        /// Extracts the authorization fields from the reply XML by element name.
        /// GetElementsByTagName matches the qualified name, so each tag is tried unprefixed first
        /// and then with the ns2 prefix, covering replies whether or not they use that prefix. Any
        /// parse failure returns an empty model rather than throwing.
        /// </summary>
        private AutorizacionSateliteModel DeserializarRespuesta(XmlDocument xmlRes)
        {
            try
            {

                // When several elements share a name, the loop keeps the last one's text. A tag
                // that never appears leaves its string empty, which makes the matching Parse call
                // below throw.
                XmlNodeList elemList = xmlRes.GetElementsByTagName("IA");
                if (elemList.Count == 0)
                {
                    elemList = xmlRes.GetElementsByTagName("ns2:IA");
                }
                string aup = "";
                foreach (XmlElement item in elemList)
                {
                    aup = item.InnerText;
                }
                XmlNodeList elemList2 = xmlRes.GetElementsByTagName("M");
                if (elemList2.Count == 0)
                {
                    elemList2 = xmlRes.GetElementsByTagName("ns2:M");
                }
                string p2 = "";
                foreach (XmlElement item2 in elemList2)
                {
                    p2 = item2.InnerText;
                }
                XmlNodeList elemList3 = xmlRes.GetElementsByTagName("IFP");
                if (elemList3.Count == 0)
                {
                    elemList3 = xmlRes.GetElementsByTagName("ns2:IFP");
                }
                string p3 = "";
                foreach (XmlElement item3 in elemList3)
                {
                    p3 = item3.InnerText;
                }
                XmlNodeList elemList4 = xmlRes.GetElementsByTagName("CMV");
                if (elemList4.Count == 0)
                {
                    elemList4 = xmlRes.GetElementsByTagName("ns2:CMV");
                }
                string p4 = "";
                foreach (XmlElement item4 in elemList4)
                {
                    p4 = item4.InnerText;
                }
                XmlNodeList elemList5 = xmlRes.GetElementsByTagName("CMD");
                if (elemList5.Count == 0)
                {
                    elemList5 = xmlRes.GetElementsByTagName("ns2:CMD");
                }
                string p5 = "";
                foreach (XmlElement item5 in elemList5)
                {
                    p5 = item5.InnerText;
                }
                XmlNodeList elemList6 = xmlRes.GetElementsByTagName("SD");
                if (elemList6.Count == 0)
                {
                    elemList6 = xmlRes.GetElementsByTagName("ns2:SD");
                }
                string p6 = "";
                foreach (XmlElement item6 in elemList6)
                {
                    p6 = item6.InnerText;
                }
                XmlNodeList elemList7 = xmlRes.GetElementsByTagName("NC");
                if (elemList7.Count == 0)
                {
                    elemList7 = xmlRes.GetElementsByTagName("ns2:NC");
                }
                string p7 = "";
                foreach (XmlElement item7 in elemList7)
                {
                    p7 = item7.InnerText;
                }
                XmlNodeList elemList8 = xmlRes.GetElementsByTagName("NI");
                if (elemList8.Count == 0)
                {
                    elemList8 = xmlRes.GetElementsByTagName("ns2:NI");
                }
                string p8 = "";
                foreach (XmlElement item8 in elemList8)
                {
                    p8 = item8.InnerText;
                }
                // The bare name P matches any element named P in the reply, at any depth, not just
                // the one inside the authorization result.
                XmlNodeList elemList9 = xmlRes.GetElementsByTagName("P");
                if (elemList9.Count == 0)
                {
                    elemList9 = xmlRes.GetElementsByTagName("ns2:P");
                }
                string p9 = "";
                foreach (XmlElement item9 in elemList9)
                {
                    p9 = item9.InnerText;
                }
                XmlNodeList elemList10 = xmlRes.GetElementsByTagName("VII");
                if (elemList10.Count == 0)
                {
                    elemList10 = xmlRes.GetElementsByTagName("ns2:VII");
                }
                string p10 = "";
                foreach (XmlElement item10 in elemList10)
                {
                    p10 = item10.InnerText;
                }
                // Numbers are parsed with the current culture. Both ValorAutorizadoDinero and
                // CreditoMaximo take the CMD value. A missing or malformed IA, VII, CMD, CMV, SD
                // or IFP makes the whole result fall back to the empty model.
                AutorizacionSateliteModel asm = new AutorizacionSateliteModel()
                {
                    NumeroAutorizacionSatelite = long.Parse(aup),
                    FechaIngreso = System.DateTime.Now,
                    Nombre = p7,
                    NitSatelite = p8,
                    Placa = p9,
                    IvaImplicito = double.Parse(p10),
                    ValorAutorizadoDinero = double.Parse(p5),
                    ValorAutorizadoVolumen = double.Parse(p4),
                    Saldo = double.Parse(p6),
                    CreditoMaximo = double.Parse(p5),
                    IdFormaPago = int.Parse(p3),
                    Mensaje = p2
                };
                return asm;
            }
            catch (System.Exception)
            {
                // The returned model has no fields set, so callers get the type's defaults for
                // every value.
                return new AutorizacionSateliteModel();
            }
        }

        /// <summary>
        /// Queries a card balance through the Integrator proxy and returns a ConsultaSaldoMEModel.
        /// The request JSON has a fixed header and a Tarjeta object shaped by the identifier type.
        /// A reply with an empty Mensaje is taken as success and its balances are copied; any other
        /// message is returned alone.
        /// </summary>
        public ConsultaSaldoMEModel ConsultaSaldoME(int pCodigoEdsSatelite, string pIdentificadorWeb, string pTipoIdentificador, string passwordCliente, out string jsonEnvio, out string jsonRespuesta)
        {
            // Only BANDA and IBUTT are mapped here; CEDUL is not, so it would reach the switch
            // unchanged and match no case.
            if (pTipoIdentificador == "BANDA")
            {
                pTipoIdentificador = "3";
            }
            if (pTipoIdentificador == "IBUTT")
            {
                pTipoIdentificador = "1";
            }
            OperacionSateliteModel osm = new OperacionSateliteModel()
            {
                FechaPeticion = System.DateTime.Now
            };
            string jsonMovs = string.Empty;
            // Sent as IdIslero with value 0; IdTurno itself is a literal 0 in the header.
            string pIdTurno = "0";//no se envia desde el ERP tiene que ser 0
            jsonEnvio = "";
            jsonRespuesta = "";
            try
            {
                string dateTime = "yyyy-MM-dd'T'HH:mm:ss";
                // The string deliberately stops after the opening brace of Tarjeta; the switch
                // below appends the card fields and both closing braces.
                jsonMovs = "{\"Encabezado\":{\"IdEstacion\":0,\"codEstacion\":" + pCodigoEdsSatelite.ToString() + ",\"IdIsla\":0,\"codIsla\":null,\"Fecha\":\"" + System.DateTime.Now.ToString(dateTime) + "\",\"IdIslero\":" + pIdTurno.ToString() + ",\"IdTurno\":0,\"IdTipoTurno\":0},\"Tarjeta\":{";
                Rijndael rij = new Rijndael();
                string passwordClientes = rij.Encriptar(passwordCliente);


                // Identifier types outside 1 to 4 match no case and append nothing after the
                // opening Tarjeta brace.
                switch (pTipoIdentificador)
                {
                    case "1":
                        jsonMovs = jsonMovs + "\"esCodigoBarras\":false,\"CodBarras\":null,\"BandaMagnetica\":null,\"NoSeguridad\":null,\"Identificacion\":null,\"tipoIdentificador\":" + pTipoIdentificador + ",\"serial\":\"" + TextoJson(pIdentificadorWeb) + "\"}}";
                        break;
                    case "2":
                        // For type 2 the identifier is sent both as the magnetic stripe value and
                        // as the serial.
                        jsonMovs = jsonMovs + "\"esCodigoBarras\":false,\"CodBarras\":null,\"BandaMagnetica\":\"" + TextoJson(pIdentificadorWeb) + "\",\"NoSeguridad\":null,\"Identificacion\":null,\"tipoIdentificador\":" + pTipoIdentificador + ",\"serial\":\"" + TextoJson(pIdentificadorWeb) + "\"}}";
                        break;
                    case "3":
                        // Only type 3 sends the encrypted customer password, as NoSeguridad, and
                        // it sends no serial.
                        jsonMovs = jsonMovs + "\"esCodigoBarras\":false,\"CodBarras\":null,\"BandaMagnetica\":\"" + TextoJson(pIdentificadorWeb) + "\",\"NoSeguridad\":\"" + TextoJson(passwordClientes) + "\",\"Identificacion\":null,\"tipoIdentificador\":" + pTipoIdentificador + ",\"serial\":null}}";
                        break;
                    case "4":
                        // Type 4 is the only one that sets esCodigoBarras to true and sends the
                        // identifier as CodBarras.
                        jsonMovs = jsonMovs + "\"esCodigoBarras\":true,\"CodBarras\":\"" + TextoJson(pIdentificadorWeb) + "\",\"BandaMagnetica\":null,\"NoSeguridad\":null,\"Identificacion\":null,\"tipoIdentificador\":" + pTipoIdentificador + ",\"serial\":null}}";
                        break;
                }
                osm.PeticionJson = jsonMovs;
                jsonEnvio = jsonMovs;
                //----------Inist Peticion Satelite----------                
                Integrator proxyWebService = new Integrator();
                DesEncryptor des = new DesEncryptor();
                proxyWebService.Credentials = new System.Net.NetworkCredential(_UsuarioWS, _PasswordWS);
                proxyWebService.Url = _urlWS;
                // The proxy call is synchronous and uses the credentials and URL set just above; a
                // null reply or a null Mensaje makes the next check throw into the catch block.
                TarjetaMEResponse resp = proxyWebService.ConsultaSaldoME(des.EncryptAES256(jsonMovs));
                jsonRespuesta = "";
                // ToUpper on an empty string is still empty, so this is simply an empty-message
                // test.
                if (resp.Mensaje.ToUpper() == "")
                {
                    ConsultaSaldoMEModel consultaSaldo = new ConsultaSaldoMEModel()
                    {
                        Serial = pIdentificadorWeb,
                        SaldoDisponible = resp.SaldoDisponible,
                        SaldoAprobacion = resp.SaldoAprobacion,
                        Placa = resp.Placa,
                        NombreCliente = resp.NombreCliente,
                        NroTarjeta = resp.NroTarjeta,
                        Mensaje = resp.Mensaje,

                    };
                    jsonRespuesta = "Serial: " + consultaSaldo.Serial + " - Saldo Dipo: " + consultaSaldo.SaldoDisponible.ToString() + " - Saldo Apro: " + consultaSaldo.SaldoAprobacion.ToString();
                    return consultaSaldo;
                }
                else
                {
                    // Only the message is set on the failure model; its balances keep the type's
                    // defaults.
                    ConsultaSaldoMEModel consultaSaldo = new ConsultaSaldoMEModel();
                    consultaSaldo.Mensaje = resp.Mensaje;
                    jsonRespuesta = "Mensaje: " + consultaSaldo.Mensaje;
                    return consultaSaldo;
                }
            }
            catch (System.Exception ex)
            {
                // The model carries a fixed error message while the actual exception text goes to
                // jsonRespuesta.
                ConsultaSaldoMEModel consultaSaldo = new ConsultaSaldoMEModel();
                consultaSaldo.Mensaje = "Error en la solcitud Web";
                jsonRespuesta = ex.Message;
                return consultaSaldo;
            }
        }

        /// <summary>
        /// Decrypts an AES-encrypted JSON payload and maps its "Recibos" array onto SolicitudJson.
        /// Any failure in decryption or deserialization returns an empty SolicitudJson whose list
        /// is null, so callers must check the list before use.
        /// </summary>
        public SolicitudJson ConsultaVentasFSSL(string encryptedJson)
        {
            try
            {
                DesEncryptor des = new DesEncryptor();
                var jsonTextRef = des.DecryptAES256(encryptedJson);
                SolicitudJson Rs = JsonConvert.DeserializeObject<SolicitudJson>(jsonTextRef);
                return Rs;
            }
            catch
            {
                return new SolicitudJson();
            }
        }

        /// <summary>
        /// Re-sends a stored sale taken from the first row of dtVenta using the same sale endpoint
        /// as InsertarVenta. Results come only through out parameters: the sent JSON on success,
        /// and either the result text or the exception message.
        /// </summary>
        public void EnvioVentaFSSL(DataTable dtVenta, out string jsonEnvio, out string jsonRespuesta)
        {
            jsonEnvio = "";
            try
            {
                jsonEnvio = "";
                jsonRespuesta = "";
                // The column must hold a boxed int for this cast. An empty table makes Rows[0]
                // throw, and either failure ends in the catch block.
                int pNumgrado = (int)dtVenta.Rows[0]["NumeroGradoLocal"];
                pNumgrado++;
                string jsonEnv = "";

                // Unlike InsertarVenta, FP here is a single object rather than an array, covering
                // the full amount with form-of-payment id 4. ER is written as "True" because
                // bool.ToString capitalizes, and P, IR, IA and KV are sent as 0. FechaInicial must
                // already be a DateTime, whereas FechaFinal goes through Convert.ToDateTime and
                // may also be a string.
                jsonEnv = "{\"IP\":\"" + TextoJson(dtVenta.Rows[0]["PCC"].ToString()) + "\",\"F\":\"" + Convert.ToDateTime(dtVenta.Rows[0]["FechaFinal"]).ToString("s") + "-05:00\",\"II\":\"1\",\"IT\":\"1\",\"R\":\"" + dtVenta.Rows[0]["IdVentaLocal"].ToString() + "\",\"PR\":\""
                    + dtVenta.Rows[0]["CodigoProductoSistema"].ToString() + "\",\"NC\":\"" + dtVenta.Rows[0]["NumeroPosicionLocal"].ToString() + "\",\"NM\":\"" + pNumgrado.ToString() + "\",\"ER\":\"" + true.ToString() + "\",\"P\":\"" + 0.ToString()
                    + "\",\"IR\":\"" + 0.ToString() + "\",\"V\":\"" + dtVenta.Rows[0]["Dinero"].ToString() + "\",\"VD\":\"0\",\"VM\":\"0\",\"FIV\":\"" + ((DateTime)dtVenta.Rows[0]["FechaInicial"]).ToString("s") + "-05:00\",\"PV\":\"" + dtVenta.Rows[0]["Precio"].ToString().Replace(',', '.') + "\",\"VV\":\"" +
                    dtVenta.Rows[0]["Volumen"].ToString().Replace(',', '.') + "\",\"FP\":{\"IFP\":\"4\",\"VFP\":\"" + dtVenta.Rows[0]["Dinero"].ToString().Replace(',', '.') + "\"},\"LIS\":\"" + dtVenta.Rows[0]["VolumenInicial"].ToString().Replace(',', '.') + "\",\"LFS\":\"" + dtVenta.Rows[0]["VolumenFinal"].ToString().Replace(',', '.') + "\",\"IA\":\"0\",\"NT\":\"1\",\"KV\":\"0\",\"VII\":\"0\"}";

                OperacionSateliteModel osm = new OperacionSateliteModel();
                osm.FechaPeticion = System.DateTime.UtcNow.AddHours(this._zonaHoraria);
                osm.PeticionJson = jsonEnv;


                IOTWebClient.ServiceSatelite.Integrator proxyWebService = new Integrator();
                DesEncryptor des = new DesEncryptor();
                proxyWebService.Credentials = new System.Net.NetworkCredential(_UsuarioWS, _PasswordWS);
                proxyWebService.Url = _urlWS;
                string resp2 = "";

                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                var baseUrlSatelite = ConfigurationManager.AppSettings["UrlSateliteVenta"];

                string jsonMovsEncripted = des.EncryptAES256(jsonEnv);
                var client = new RestClient(baseUrlSatelite);
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("user_key", "<user_key>");
                request.AddHeader("Content-Type", "application/xml");
                request.AddHeader("Cookie", "<cookie>");
                // The envelope matches the one in InsertarVenta, so both methods reach the same
                // RegistrarVentaGasSL operation under the UrlSateliteVenta setting.
                request.AddParameter("application/xml", "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:ser=\"http://GNC.CDC/ServiciosVentaGasSL\">\n   <soapenv:Header/>\n   <soapenv:Body>\n      <ser:RegistrarVentaGasSL>\n         <!--Optional:-->\n         <ser:VentaGasSL>" + jsonMovsEncripted + "</ser:VentaGasSL>\n      </ser:RegistrarVentaGasSL>\n   </soapenv:Body>\n</soapenv:Envelope>", ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                var doc2 = new XmlDocument();
                doc2.LoadXml(response.Content);
                var responseXmlDoc = new XmlDocument();
                responseXmlDoc.LoadXml(response.Content);

                // As elsewhere, the last result element wins and its absence leaves an empty
                // reply.
                foreach (XmlElement item in responseXmlDoc.GetElementsByTagName("RegistrarVentaGasSLResult"))
                {
                    resp2 = item.InnerText;
                }
                jsonRespuesta = resp2;
                // jsonEnvio is only set once the reply has been parsed, so after any failure it
                // stays empty even though the request may have been sent.
                jsonEnvio = jsonEnv;
            }
            catch (System.Exception ex)
            {
                // jsonRespuesta must be assigned on this path too because it is an out parameter;
                // jsonEnvio was already set before the try.
                jsonRespuesta = ex.Message;
            }
        }

        /// <summary>
        /// Escapes a value for insertion between quotes that the surrounding template already
        /// writes. JsonConvert.ToString returns a quoted, escaped JSON literal, and the outer
        /// quotes are stripped. For example, ab"c becomes "ab\"c", which is returned as ab\"c. Null
        /// becomes an empty string.
        /// </summary>
        private static string TextoJson(string valor)
        {
            if (valor == null)
            {
                return "";
            }
            string texto = JsonConvert.ToString(valor);
            return texto.Substring(1, texto.Length - 2);
        }
    }

    /// <summary>
    /// One receipt entry as decoded by ConsultaVentasFSSL, with a station code and a receipt
    /// number.
    /// </summary>
    public class Solicitud
    {
        public int CODEDS { get; set; }
        public int R { get; set; }
    }

    public class SolicitudJson
    {
        /// <summary>
        /// Maps the JSON key "Recibos" onto this property; the property stays null when the key is
        /// absent.
        /// </summary>
        [JsonProperty("Recibos")]
        public List<Solicitud> Solicitud { get; set; }
    }

    /// <summary>
    /// Result shape with a confirmation flag, a message and a customer name; its members are marked
    /// DataMember for data-contract serialization.
    /// </summary>
    public class ValidaClienteResModel
    {
        [DataMember]
        public bool confirm { get; set; }
        [DataMember]
        public string mensajePer { get; set; }
 
        [DataMember]
        public string nombreCliente { get; set; }
    }
}
