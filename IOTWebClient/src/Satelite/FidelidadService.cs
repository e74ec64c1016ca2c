/*
 * Wraps a loyalty web service that fuel-station sales code calls to validate a customer,
 * accumulate a sale, redeem miles, and validate or claim vouchers. Each public method works on its
 * own: it reads the service URL from app settings, builds a Basic-auth header and a JSON body by
 * string concatenation, sends one synchronous RestSharp request, and deserializes the reply
 * through JsonService into one of the model classes declared below. The result is reported as a
 * bool plus out strings, so callers never see an exception. Failures are turned into fixed
 * messages, and some catch paths dig a message out of the raw reply text. The class holds no
 * fields, so the calls may be made in any order.
 */
using System;

using System.Collections.Generic;
using System.Configuration;


using System.Data;



using System.Text;


namespace IOTWebClient.Satelite
{
    /// <summary>
    /// Every method creates its own client and request and keeps nothing between calls, so a single
    /// instance can serve repeated calls.
    /// </summary>
    public class FidelidadService
    {
        /// <summary>
        /// Returns true only when the service confirms the customer, and then error carries the
        /// customer name rather than an error. A false return with errorComunicacion false means
        /// the service answered with a refusal, given in error. A false return with
        /// errorComunicacion true means any exception occurred, including an unreadable reply.
        /// </summary>
        public bool validarCliente(int CodigoEstacionQuadator, string pTipoDocumento, string pDocumento, string pUsuarioSateliteMiles,
            string pClaveSateliteMiles, string pUrlSateliteMiles, out string error, out bool errorComunicacion)
        {
            try
            {
                string _formatoFechaApi = "yyyy-MM-dd HH:mm:ss";

                // The document is passed through EncriptarIdCliente, and only the returned value
                // is sent as valNumeroIdentificacion.
                Rijndael _rijndaelManaged = new Rijndael();
                string _idcliente = _rijndaelManaged.EncriptarIdCliente(pDocumento);

                string miUsuario = "<API_USER>";
                string miClave = "<API_PASSWORD>";

                // The same setting key is read by the accumulate, redeem and claim methods, while
                // voucher validation reads UrlSateliteMilesVoucher.
                string urlBase = ConfigurationManager.AppSettings["UrlSateliteMilesVenta"];

                // Basic authentication expects base64 of "user:password"; for example, "a:b"
                // encodes to "YTpi".
                string _auth = Base64Encode(miUsuario + ":" + miClave);

                var client = new RestSharp.RestClient(urlBase);

                client.Timeout = -1;

                var request = new RestSharp.RestRequest(RestSharp.Method.PUT);

                request.AddHeader("Authorization", "Basic " + _auth);
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("Cookie", "<COOKIE_NAME>=<COOKIE_VALUE>");

                // Caller strings go through JsonEscape so that a quote or backslash cannot break
                // the JSON. The station code is an int and needs no escaping. DateTime.Now is
                // evaluated twice, once for each timestamp field.
                string body = "{  \n" +
                    "   \"validaCliente\":{  \n" +
                    "      \"origenVenta\":\"EDS\",\n" +
                    "      \"idPuntoVenta\":\"" + CodigoEstacionQuadator.ToString() + "\",\n" +
                    "      \"fechaTransaccion\":\"" + DateTime.Now.ToString(_formatoFechaApi) + "\",\n" +
                    "      \"tipoDocumento\":{  \n" +
                    "         \"codTipoidentificacion\":\"" + JsonEscape(pTipoDocumento) + "\",\n" +
                    "         \"valNumeroIdentificacion\":\"" + JsonEscape(_idcliente) + "\"\n" +
                    "      }\n" +
                    "   },\n" +
                    "   \"contextoTransaccionalTipo\":{  \n" +
                    "      \"codTipoEvento\":\"001\",\n" +
                    "      \"fecEvento\":\"" + DateTime.Now.ToString(_formatoFechaApi) + "\",\n" +
                    "      \"valUsuario\":\"" + miUsuario + "\"\n" +
                    "   }\n" +
                    "}";

                request.AddParameter("application/json", body, RestSharp.ParameterType.RequestBody);

                var response = client.Execute(request);

                // If the content cannot be read, or result or validaClienteRes comes back null,
                // the exception from the next line is caught below and reported as a communication
                // error.
                RespuestaValidarClienteModel _respuestaValidarClienteModel = JsonService.DeserializeJSon<RespuestaValidarClienteModel>(response.Content);

                if (_respuestaValidarClienteModel.result.validaClienteRes.confirm)
                {
                    error = _respuestaValidarClienteModel.result.validaClienteRes.nombreCliente;
                    errorComunicacion = false;
                    return true;
                }
                else
                {
                    error = _respuestaValidarClienteModel.result.validaClienteRes.mensajePer;
                    errorComunicacion = false;
                    return false;
                }
            }
            catch (System.Net.WebException ex)
            {
                // All three handlers set the same message and flag, so every exception type reads
                // the same to the caller.
                error = "Error en la peticion web, no es posible conectarse con el servidor en el momento";
                errorComunicacion = true;
                return false;
            }
            catch (System.Net.HttpListenerException ex)
            {
                error = "Error en la peticion web, no es posible conectarse con el servidor en el momento";
                errorComunicacion = true;
                return false;
            }
            catch (Exception ex)
            {
                error = "Error en la peticion web, no es posible conectarse con el servidor en el momento";
                errorComunicacion = true;
                return false;
            }
        }

        /// <summary>
        /// Encodes the text as UTF-8 bytes before converting to base64, so non-ASCII characters in
        /// credentials become multi-byte sequences.
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
        }

        /// <summary>
        /// Makes a value safe to place between quotes in the hand-built JSON bodies. A null value
        /// becomes an empty string, so the field is sent as "" rather than causing an exception.
        /// </summary>
        private static string JsonEscape(string value)
        {
            if (value == null)
            {
                return "";
            }
            // The initial capacity equals the input length, which is exact when nothing needs
            // escaping and grows automatically otherwise.
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    default:
                        if (c < 0x20)
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            // Characters from 0x20 upward pass through unchanged, including
                            // non-ASCII letters.
                            sb.Append(c);
                        }
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Posts an accumulation of the sale and returns true once the reply deserializes and its
        /// customer name and timestamp are read, without inspecting any status field. jsonEnvio is
        /// always returned empty. jsonRespuesta returns the raw reply, or the exception message on
        /// a WebException.
        /// </summary>
        public bool AcumularFidelizarVenta(int CodigoEstacionQuadator, string codigoProducto, string pTipoDocumento, string pDocumento, string pUsuarioSateliteMiles,
            string pClaveSateliteMiles, string pUrlSateliteMiles, Entidades.Venta datosFidelizarVenta,
            string pIdFormaPagoAutoriza, string pIdTipoSistemaAutoriza, out string mensajeRespuesta, out string fechaRespuesta, out string jsonEnvio, out string jsonRespuesta)
        {
            int _CodigoEstacionQuadator = CodigoEstacionQuadator;
            Rijndael _rijndaelManaged = new Rijndael();

            // Runs before the try block, so an exception from EncriptarIdCliente reaches the
            // caller instead of the handlers below.
            string _idcliente = _rijndaelManaged.EncriptarIdCliente(pDocumento);

            string _tipoDocumento = pTipoDocumento;
            jsonEnvio = "";
            jsonRespuesta = "";
            try
            {
                DateTime _fechaPeticion = datosFidelizarVenta.fechaFinal;
                string _idPromotor = "0";
                // Payment-method code 4 is the default, and the same value is sent for the
                // remaining amount in ReclamarVoucher.
                int _IdAplicativoForma = 4;

                if (pIdTipoSistemaAutoriza == "SATE")
                {
                    // Only an exact, case-sensitive "SATE" switches to the caller's code. A
                    // non-numeric pIdFormaPagoAutoriza makes int.Parse throw before any request is
                    // sent. That exception lands in the generic catch with jsonRespuesta still
                    // empty, where the split yields one segment and the method returns false.
                    _IdAplicativoForma = int.Parse(pIdFormaPagoAutoriza);
                }

                string _volumen = datosFidelizarVenta.volumen.ToString();
                // Under a culture with a comma decimal separator, 12,5 would print as "12,5",
                // which is invalid as a JSON number; replacing the comma yields 12.5.
                _volumen = _volumen.Replace(",", ".");
                string _formatoFechaApi = "yyyy-MM-dd HH:mm:ss";

                string miUsuario = "<API_USER>";
                string miClave = "<API_PASSWORD>";

                string urlBase = ConfigurationManager.AppSettings["UrlSateliteMilesVenta"];

                string _auth = Base64Encode(miUsuario + ":" + miClave);

                var _client = new RestSharp.RestClient(urlBase);

                _client.Timeout = -1;

                var _request = new RestSharp.RestRequest(RestSharp.Method.POST);

                _request.AddHeader("Authorization", "Basic " + _auth);
                _request.AddHeader("Content-Type", "application/json");
                _request.AddHeader("Cookie", "<COOKIE_NAME>=<COOKIE_VALUE>");

                // The sale's fechaFinal is used for both fechaTransaccion and fecEvento, and the
                // pin is sent empty for accumulation.
                string _body = "{\n" +
                            "    \"acumulaRedimeCliente\": {\n" +
                            "        \"idVenta\": \"" + datosFidelizarVenta.idVentaLocal + "\",\n" +
                            "        \"fechaTransaccion\": \"" + _fechaPeticion.ToString(_formatoFechaApi) + "\",\n" +
                            "        \"tipoTransaccion\": \"Acumulacion\",\n" +
                            "        \"montoTotal\": " + datosFidelizarVenta.dinero + ",\n" +
                            "        \"descuento\": 0,\n" +
                            "        \"valorPagar\": " + datosFidelizarVenta.dinero + ",\n" +
                            "        \"impuesto\": 0,\n" +
                            "        \"idPromotor\": \"" + _idPromotor + "\",\n" +
                            "        \"idPuntoVenta\": \"" + _CodigoEstacionQuadator + "\",\n" +
                            "        \"origenVenta\": \"EDS\",\n" +
                            "        \"tipoDocumento\": {\n" +
                            "            \"codTipoidentificacion\": \"" + JsonEscape(_tipoDocumento) + "\",\n" +
                            "            \"valNumeroIdentificacion\": \"" + JsonEscape(_idcliente) + "\",\n" +
                            "            \"pin\": \"\"\n" +
                            "        },\n" +
                            "        \"tipoVenta\": \"L\",\n" +
                            "        \"productos\": [{\n" +
                            "            \"idProducto\": \"" + JsonEscape(codigoProducto) + "\",\n" +
                            "            \"cantidad\": " + _volumen + ",\n" +
                            "            \"valorUnitario\": " + datosFidelizarVenta.precio.ToString().Replace(",", ".") + ",\n" +
                            "            \"marca\": \"Quadator\",\n" +
                            "            \"categoria\": \"categoria\",\n" +
                            "            \"subcategoria\": \"subcategoria\",\n" +
                            "            \"codigoVoucher\": \"0\"\n" +
                            "        }],\n" +
                            "        \"mediosPago\": [\n" +
                            "            {\n" +
                            "                \"codigoMedioPago\": " + _IdAplicativoForma + ",\n" +
                            "                \"monto\": " + datosFidelizarVenta.dinero + "\n" +
                            "            }\n" +
                            "        ]\n" +
                            "    },\n" +
                            "    \"contextoTransaccionalTipo\": {\n" +
                            "        \"codTipoEvento\": \"002\",\n" +
                            "        \"fecEvento\": \"" + _fechaPeticion.ToString(_formatoFechaApi) + "\",\n" +
                            "        \"valUsuario\": \"" + miUsuario + "\"\n" +
                            "    }\n" +
                            "}";

                _request.AddParameter("application/json", _body, RestSharp.ParameterType.RequestBody);

                RestSharp.IRestResponse _restResponse = _client.Execute(_request);


                // The content is stored before deserializing so that the catch blocks can still
                // work with the raw reply if parsing fails.
                jsonRespuesta = _restResponse.Content;

                RespuestaAcumularModel _respuestaAcumularModel = JsonService.DeserializeJSon<RespuestaAcumularModel>(_restResponse.Content);
               
                // A reply without result, acumulaRedimeClienteRes or contextoRespuestaTipo throws
                // here and is handled by the generic catch.
                mensajeRespuesta = _respuestaAcumularModel.result.acumulaRedimeClienteRes.nombreCliente;
                fechaRespuesta = _respuestaAcumularModel.result.contextoRespuestaTipo.fechaTx;
                
                return true;
            }
            catch (System.Net.WebException ex)
            {
                // fechaRespuesta uses the current culture's default format, not the API format
                // used in the request.
                jsonRespuesta = ex.Message;
                mensajeRespuesta = "Error en la peticion web, no es posible conectarse con el servidor en el momento";
                fechaRespuesta = DateTime.Now.ToString();
                return false;
            }
            catch (Exception ex)
            {

                // Recovers a message by splitting the raw reply on double quotes and taking
                // segment 7; this branch returns true.
                try
                {
                    string[] deserializarMensaje = jsonRespuesta.Split(new char[] { '"' });
                    // For {"result":{"falloTipo":{"msg":"Texto"...}}}, the segments are "{",
                    // "result", ":{", "falloTipo", ":{", "msg", ":" and then "Texto" at index 7. A
                    // reply with fewer than eight segments throws IndexOutOfRangeException, and
                    // the method returns false.
                    mensajeRespuesta = deserializarMensaje[7];
                    if (mensajeRespuesta == null)
                    {
                        mensajeRespuesta = "Lo sentimos, en este momento no podemos procesar esta transaccion";
                    }
                    fechaRespuesta = DateTime.Now.ToString();
                    return true;
                }
                catch
                {
                    mensajeRespuesta = "Error en la peticion web, no es posible conectarse con el servidor en el momento";
                    fechaRespuesta = DateTime.Now.ToString();
                    return false;
                }
            }
        }

        /// <summary>
        /// Posts a redemption that pays the sale with miles and returns true only when descResponse
        /// is exactly "Transacción Exitosa". Any other description is returned as the message with
        /// false. jsonEnvio is always empty.
        /// </summary>
        public bool RedimirVenta(int CodigoEstacionQuadator, string codigoProducto, string pTipoDocumento, string pDocumento, string pUsuarioSateliteMiles,
            string pClaveSateliteMiles, string pUrlSateliteMiles, Entidades.Venta datosFidelizarVenta, string pin,
            decimal  pEquivalenciaMillaEnDienero, out string mensajeRespuesta, out string fechaRespuesta, out string jsonEnvio, out string jsonRespuesta)
        {

            jsonEnvio = "";
            jsonRespuesta = "";

            int _CodigoEstacionQuadator = CodigoEstacionQuadator;
            Rijndael _rijndaelManaged = new Rijndael();

            string _idcliente = _rijndaelManaged.EncriptarIdCliente(pDocumento);
            // The pin gets the same transformation as the document before it is sent.
            pin = _rijndaelManaged.EncriptarIdCliente(pin);

            try
            {
                DateTime _fechaPeticion = datosFidelizarVenta.fechaFinal;
                string _idPromotor = "0";

                // Miles are rounded up: a sale of 10000 at 35 per mile gives 285.71, which is sent
                // as 286. An equivalence of zero throws DivideByZeroException, which leads to the
                // default message and a false return.
                string _millas = ((int)Math.Ceiling((datosFidelizarVenta.dinero / pEquivalenciaMillaEnDienero))).ToString();
                string _tipoDocumento = pTipoDocumento;

                string _volumen = datosFidelizarVenta.volumen.ToString();
                _volumen = _volumen.Replace(",", ".");
                string _formatoFechaApi = "yyyy-MM-dd HH:mm:ss";

                string miUsuario = "<API_USER>";
                string miClave = "<API_PASSWORD>";

                string urlBase = ConfigurationManager.AppSettings["UrlSateliteMilesVenta"];

                string _auth = Base64Encode(miUsuario + ":" + miClave);

                var client = new RestSharp.RestClient(urlBase);

                client.Timeout = -1;

                var request = new RestSharp.RestRequest(RestSharp.Method.POST);

                request.AddHeader("Authorization", "Basic " + _auth);
                request.AddHeader("Content-Type", "application/json");

                // The payment entry uses the fixed code 31 together with the computed miles.
                // fecEvento uses the current time, while fechaTransaccion uses the sale's
                // fechaFinal.
                string body = "{\n" +
                                   "    \"acumulaRedimeCliente\": {\n" +
                                   "        \"idVenta\": \"" + datosFidelizarVenta.idVentaLocal + "\",\n" +
                                   "        \"fechaTransaccion\": \"" + _fechaPeticion.ToString(_formatoFechaApi) + "\",\n" +
                                   "        \"tipoTransaccion\": \"Redencion\",\n" +
                                   "        \"montoTotal\": " + datosFidelizarVenta.dinero + ",\n" +
                                   "        \"descuento\": 0,\n" +
                                   "        \"valorPagar\": " + datosFidelizarVenta.dinero + ",\n" +
                                   "        \"impuesto\": 0,\n" +
                                   "        \"idPromotor\": \"" + _idPromotor + "\",\n" +
                                   "        \"idPuntoVenta\": \"" + _CodigoEstacionQuadator + "\",\n" + 
                                   "        \"origenVenta\": \"EDS\",\n" +
                                   "        \"tipoDocumento\": {\n" +
                                   "            \"codTipoidentificacion\": \"" + JsonEscape(_tipoDocumento) + "\",\n" +
                                   "            \"valNumeroIdentificacion\": \"" + JsonEscape(_idcliente) + "\",\n" +
                                   "            \"pin\": \"" + JsonEscape(pin) + "\"\n" +
                                   "        },\n" +
                                   "        \"tipoVenta\": \"L\",\n" +
                                   "        \"productos\": [{\n" +
                                   "            \"idProducto\": \"" + JsonEscape(codigoProducto) + "\",\n" +
                                   "            \"cantidad\": " + _volumen + ",\n" +
                                   "            \"valorUnitario\": " + datosFidelizarVenta.precio.ToString().Replace(",", ".") + ",\n" +
                                   "            \"marca\": \"Quadator\",\n" +
                                   "            \"categoria\": \"categoria\",\n" +
                                   "            \"subcategoria\": \"subcategoria\",\n" +
                                   "            \"codigoVoucher\": \"0\"\n" +
                                   "        }],\n" +
                                   "        \"mediosPago\": [\n" +
                                   "            {\n" +
                                   "                \"codigoMedioPago\": 31,\n" +
                                   "                \"monto\": " + datosFidelizarVenta.dinero + ",\n" +
                                   "                \"millasRedimidas\": " + _millas + ",\n" +
                                   "                \"codigoVoucher\": \"0\"\n" +
                                   "            }\n" +
                                   "        ]\n" +
                                   "    },\n" +
                                   "    \"contextoTransaccionalTipo\": {\n" +
                                   "        \"codTipoEvento\": \"002\",\n" +
                                   "        \"fecEvento\": \"" + DateTime.Now.ToString(_formatoFechaApi) + "\",\n" +
                                   "        \"valUsuario\": \"" + miUsuario + "\"\n" +
                                   "    }\n" +
                                   "}";

                request.AddParameter("application/json", body, RestSharp.ParameterType.RequestBody);

                // jsonRespuesta is assigned before deserialization so that the fallback parser
                // below can scan it.
                jsonRespuesta = client.Execute(request).Content;

                RespuestaRedencionLifeMilesModel _respuestaRedencionLifeMilesModel = JsonService.DeserializeJSon<RespuestaRedencionLifeMilesModel>(jsonRespuesta);

                // The comparison is ordinal and includes the accented character, so any other
                // spelling or casing counts as a failure.
                if (_respuestaRedencionLifeMilesModel.result.acumulaRedimeClienteRes.descResponse == "Transacción Exitosa")
                {
                    mensajeRespuesta = _respuestaRedencionLifeMilesModel.result.acumulaRedimeClienteRes.nombreCliente;
                    fechaRespuesta = _respuestaRedencionLifeMilesModel.result.contextoRespuestaTipo.fechaTx;
                    return true;
                }
                else
                {
                    mensajeRespuesta = _respuestaRedencionLifeMilesModel.result.acumulaRedimeClienteRes.descResponse;
                    fechaRespuesta = _respuestaRedencionLifeMilesModel.result.contextoRespuestaTipo.fechaTx;
                    return false;
                }
            }
            catch (System.Net.WebException ex)
            {
                mensajeRespuesta = "Error en la peticion web, no es posible conectarse con el servidor en el momento";
                fechaRespuesta = DateTime.Now.ToString();
                return false;
            }
            catch (Exception ex)
            {

                try
                {
                    // Scans the quote-split reply for the key valDescError and takes the text two
                    // segments later. For "valDescError":"Pin invalido", the segments are
                    // "valDescError", ":" and "Pin invalido".
                    string[] deserializarMensaje = jsonRespuesta.Split(new char[] { '"' });
                    mensajeRespuesta = "";
                    // The loop stops one segment early, yet i+2 can still exceed the array when
                    // the key is the second-to-last segment; the inner catch then returns the
                    // connection message.
                    for (int i = 0; i < deserializarMensaje.Length - 1; i++)
                    {
                        if (deserializarMensaje[i] == "valDescError")
                        {
                            mensajeRespuesta = deserializarMensaje[i + 2];
                            break;
                        }
                    }

                    // An empty string also results when the key is absent, for example when
                    // jsonRespuesta is still empty because the failure happened before the
                    // request.
                    if (mensajeRespuesta == "")
                    {
                        mensajeRespuesta = "Lo sentimos, en este momento no podemos procesar esta transaccion";
                    }
                    fechaRespuesta = DateTime.Now.ToString();
                    return false;
                }
                catch
                {
                    mensajeRespuesta = "Error en la peticion web, no es posible conectarse con el servidor en el momento";
                    fechaRespuesta = DateTime.Now.ToString();
                    return false;
                }
            }
        }

        /// <summary>
        /// Checks a voucher code and amount, returning true only when mensajePer is exactly
        /// "Voucher Valido." The voucher code arrives in pDocumento and is sent as is, without
        /// EncriptarIdCliente.
        /// </summary>
        public bool ValidarVoucher(int CodigoEstacionQuadator, string pDocumento, decimal pValor, string pUsuarioSateliteMiles,
            string pClaveSateliteMiles, string pUrlSateliteMiles, out string mensajeRespuesta, out string fechaRespuesta, out string jsonEnvio, out string jsonRespuesta)
        {
            // The event time is UTC shifted by a fixed five hours, whatever the server's local
            // time zone is.
            DateTime _fechaPeticion = DateTime.UtcNow.AddHours(-5);

            string _codigoEstacion = CodigoEstacionQuadator.ToString();
            jsonEnvio = "";
            jsonRespuesta = "";
            try
            {

                string _formatoFechaApi = "yyyy-MM-dd HH:mm:ss";

                string miUsuario = "<API_USER>";
                string miClave = "<API_PASSWORD>";

                string urlBase = ConfigurationManager.AppSettings["UrlSateliteMilesVoucher"];

                string _auth = Base64Encode(miUsuario + ":" + miClave);

                var client = new RestSharp.RestClient(urlBase);

                client.Timeout = -1;

                var request = new RestSharp.RestRequest(RestSharp.Method.POST);

                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("Authorization", "Basic " + _auth);
                request.AddHeader("Cookie", "<COOKIE_NAME>=<COOKIE_VALUE>");

                // monto is sent as a quoted string from pValor.ToString() in the current culture,
                // unlike the numeric amounts in the sale bodies.
                string body = "{\n" +
                        "  \"origenVenta\":\"EDS\",\n" +
                        "  \"idPuntoVenta\": \"" + _codigoEstacion + "\",\n" +
                        "  \"codVoucher\": \"" + JsonEscape(pDocumento) + "\",\n" +
                        "  \"monto\": \"" + pValor.ToString() + "\",\n" +
                        "  \"contextoTransaccionalTipo\": {\n" +
                        "    \"codTipoEvento\":\"001\",\n" +
                        "    \"fecEvento\":\"" + (_fechaPeticion).ToString(_formatoFechaApi) + "\",\n" +
                        "    \"valUsuario\":\"" + miUsuario + "\"\n" +
                        "  }\n" +
                        "}";

                request.AddParameter("application/json", body, RestSharp.ParameterType.RequestBody);

                RestSharp.IRestResponse response = client.Execute(request);
                jsonRespuesta = response.Content;

                RespuestaValidacionVoucher _respuestaValidacionVoucher = JsonService.DeserializeJSon<RespuestaValidacionVoucher>(response.Content);

                if (_respuestaValidacionVoucher.result.mensajePer == "Voucher Valido.")
                {
                    mensajeRespuesta = _respuestaValidacionVoucher.result.mensajePer;
                    // Both branches read contextoRespuestaTipo, so a reply without it throws and
                    // ends in the generic catch.
                    fechaRespuesta = _respuestaValidacionVoucher.result.contextoRespuestaTipo.fechaTx;
                    return true;
                }
                else
                {
                    mensajeRespuesta = _respuestaValidacionVoucher.result.mensajePer;
                    fechaRespuesta = _respuestaValidacionVoucher.result.contextoRespuestaTipo.fechaTx;
                    return false;
                }
            }
            catch (System.Net.WebException ex)
            {
                mensajeRespuesta = "Error en la peticion web, no es posible conectarse con el servidor en el momento";
                fechaRespuesta = DateTime.Now.ToString();
                return false;
            }
            catch (Exception ex)
            {
                try
                {
                    // The reply is read again through the error model, whose monto is a MontoModel
                    // instead of a string, and the message is taken from
                    // falloTipo.errores.valDescError.
                    RespuestaValidacionVoucherError _RespuestaValidacionVoucherError = JsonService.DeserializeJSon<RespuestaValidacionVoucherError>(jsonRespuesta);
                    mensajeRespuesta = _RespuestaValidacionVoucherError.result.falloTipo.errores.valDescError;
                    if (mensajeRespuesta == null)
                    {
                        mensajeRespuesta = "Lo sentimos, en este momento no podemos procesar esta transaccion";
                    }
                    fechaRespuesta = DateTime.Now.ToString();
                    return false;
                }
                catch
                {
                    mensajeRespuesta = "Error en la peticion web, no es posible conectarse con el servidor en el momento";
                    fechaRespuesta = DateTime.Now.ToString();
                    return false;
                }
            }
        }

        /// <summary>
        /// Posts a claim for a sale paid partly or fully with vouchers. Returns true when
        /// descResponse is "Reclamar Valido." or "Transacción Exitosa", and false otherwise. All
        /// failure paths also return false.
        /// </summary>
        public bool ReclamarVoucher(Entidades.Venta datosFidelizarVenta,int CodigoEstacionQuadator, string pCodigoProducto,string pTipoDocumento, string pDocumento, string pUsuarioSateliteMiles, string pClaveSateliteMiles, string pUrlSateliteMiles, out string mensajeRespuesta, out string fechaRespuesta, out string jsonEnvio, out string jsonRespuesta)
        {
            int _CodigoEstacionQuadator = CodigoEstacionQuadator ;

            Rijndael _rijndaelManaged = new Rijndael();
            jsonEnvio = "";
            jsonRespuesta = "";
            // Accumulates the inner text of the mediosPago JSON array as comma-joined objects.
            string medioPagos = "";

            try
            {
                string _tipoDocumento = pTipoDocumento;
                string _idcliente = _rijndaelManaged.EncriptarIdCliente(pDocumento);

                decimal valorVoucher = 0;
                // Only payments whose idFormaPago is exactly "VOULM" are claimed as vouchers;
                // other payment forms are covered by the remainder entry.
                foreach (var formaPago in datosFidelizarVenta.pagosVenta)
                {
                    if (formaPago.idFormaPago == "VOULM")
                    {
                        // Each voucher entry ends with a comma, and a null referenciaPago ends up
                        // as an empty codigoVoucher.
                        medioPagos += "{\"codigoMedioPago\":32,\"monto\":" + formaPago.valor + ",\"codigoVoucher\":\"" + JsonEscape(Convert.ToString(formaPago.referenciaPago)) + "\"},";
                        valorVoucher += formaPago.valor;
                    }
                }

                // For a 50000 sale with vouchers of 20000 and 10000, the two voucher entries are
                // followed by a code-4 entry of 20000, and the earlier trailing comma serves as
                // the separator. With no voucher entries, the code-4 entry carries the whole
                // amount.
                if (valorVoucher < datosFidelizarVenta.dinero)
                {
                    medioPagos += "{\"codigoMedioPago\":4,\"monto\":" + (datosFidelizarVenta.dinero - valorVoucher) + "}";
                }
                else
                {
                    // When vouchers cover the sale, the last trailing comma is dropped. If there
                    // are no voucher entries and the sale amount is zero or less, the string is
                    // empty, so Remove throws ArgumentOutOfRangeException and the generic catch
                    // handles it.
                    medioPagos = medioPagos.Remove(medioPagos.Length - 1);
                }

                string _formatoFechaApi = "yyyy-MM-dd HH:mm:ss";
                string miUsuario = "<API_USER>";
                string miClave = "<API_PASSWORD>";

                string urlBase = ConfigurationManager.AppSettings["UrlSateliteMilesVenta"];

                string _auth = Base64Encode(miUsuario + ":" + miClave);

                var client = new RestSharp.RestClient(urlBase);

                client.Timeout = -1;

                var request = new RestSharp.RestRequest(RestSharp.Method.POST);

                request.AddHeader("Authorization", "Basic " + _auth);
                request.AddHeader("Content-Type", "application/json");


                // medioPagos is inserted unescaped, since its string parts already went through
                // JsonEscape. idPromotor is fixed at 0 and pin is empty.
                string body = "{\n" +
                            "    \"acumulaRedimeCliente\": {\n" +
                            "        \"idVenta\": \"" + datosFidelizarVenta.idVentaLocal + "\",\n" +
                            "        \"fechaTransaccion\": \"" + datosFidelizarVenta.fechaFinal.ToString(_formatoFechaApi) + "\",\n" +
                            "        \"tipoTransaccion\": \"Reclamacion\",\n" +
                            "        \"montoTotal\": " + datosFidelizarVenta.dinero + ",\n" +
                            "        \"descuento\": 0,\n" +
                            "        \"valorPagar\": " + datosFidelizarVenta.dinero + ",\n" +
                            "        \"impuesto\": 0,\n" +
                            "        \"idPromotor\": \"" + 0 + "\",\n" +
                            "        \"idPuntoVenta\": \"" + _CodigoEstacionQuadator + "\",\n" +
                            "        \"origenVenta\": \"EDS\",\n" +
                            "        \"tipoDocumento\": {\n" +
                            "            \"codTipoidentificacion\": \"" + JsonEscape(_tipoDocumento) + "\",\n" +
                            "            \"valNumeroIdentificacion\": \"" + JsonEscape(_idcliente) + "\",\n" +
                            "            \"pin\": \"" + "" + "\"\n" +
                            "        },\n" +
                            "        \"tipoVenta\": \"L\",\n" +
                            "        \"productos\": [{\n" +
                            "            \"idProducto\": \"" + JsonEscape(pCodigoProducto) + "\",\n" +
                            "            \"cantidad\": " + datosFidelizarVenta.volumen.ToString().Replace(",", ".") + ",\n" +
                            "            \"valorUnitario\": " + datosFidelizarVenta.precio.ToString().Replace(",", ".") + ",\n" +
                            "            \"marca\": \"Quadator\",\n" +
                            "            \"categoria\": \"categoria\",\n" +
                            "            \"subcategoria\": \"subcategoria\",\n" +
                            "            \"codigoVoucher\": \"0\"\n" +
                            "        }],\n" +
                            "        \"mediosPago\": [\n" + medioPagos +
                            "\n        ]\n" +
                            "    },\n" +
                            "    \"contextoTransaccionalTipo\": {\n" +
                            "        \"codTipoEvento\": \"002\",\n" +
                            "        \"fecEvento\": \"" + DateTime.Now.ToString(_formatoFechaApi) + "\",\n" +
                            "        \"valUsuario\": \"" + miUsuario + "\"\n" +
                            "    }\n" +
                            "}";

                request.AddParameter("application/json", body, RestSharp.ParameterType.RequestBody);

                RestSharp.IRestResponse response = client.Execute(request);
                jsonRespuesta = response.Content;

                RespuestaReclamarVoucher _respuestaReclamarVoucher = JsonService.DeserializeJSon<RespuestaReclamarVoucher>(response.Content);

                // Either success text is returned unchanged in mensajeRespuesta.
                if (_respuestaReclamarVoucher.result.acumulaRedimeClienteRes.descResponse == "Reclamar Valido." || _respuestaReclamarVoucher.result.acumulaRedimeClienteRes.descResponse == "Transacción Exitosa")
                {
                    mensajeRespuesta = _respuestaReclamarVoucher.result.acumulaRedimeClienteRes.descResponse;
                    fechaRespuesta = _respuestaReclamarVoucher.result.contextoRespuestaTipo.fechaTx;
                    return true;
                }
                else
                {
                    mensajeRespuesta = _respuestaReclamarVoucher.result.acumulaRedimeClienteRes.descResponse;
                    fechaRespuesta = _respuestaReclamarVoucher.result.contextoRespuestaTipo.fechaTx;
                    return false;
                }
            }
            catch (System.Net.WebException ex)
            {
                mensajeRespuesta = "Error en la peticion web, no es posible conectarse con el servidor en el momento";
                fechaRespuesta = DateTime.Now.ToString();
                return false;
            }
            catch (Exception ex)
            {
                // Uses the same error model and path as ValidarVoucher to extract valDescError.
                try
                {
                    RespuestaValidacionVoucherError _RespuestaValidacionVoucherError = JsonService.DeserializeJSon<RespuestaValidacionVoucherError>(jsonRespuesta);
                    mensajeRespuesta = _RespuestaValidacionVoucherError.result.falloTipo.errores.valDescError;
                    if (mensajeRespuesta == null)
                    {
                        mensajeRespuesta = "Lo sentimos, en este momento no podemos procesar esta transaccion";
                    }
                    fechaRespuesta = DateTime.Now.ToString();
                    return false;
                }
                catch (Exception ex2)
                {
                    // Unlike the other methods, this inner fallback returns the generic processing
                    // message rather than the connection message.
                    mensajeRespuesta = "Lo sentimos, en este momento no podemos procesar esta transaccion";
                    fechaRespuesta = DateTime.Now.ToString();
                    return false;
                }
            }
        }
    }


    /// <summary>
    /// Top-level shape of the customer-validation reply.
    /// </summary>
    public class RespuestaValidarClienteModel
    {
        public ResultModel result { get; set; }
    }

    /// <summary>
    /// validarCliente reads only validaClienteRes. contextoRespuestaTipo and falloTipo are filled
    /// only if the reply carries them.
    /// </summary>
    public class ResultModel
    {
        public ValidaClienteResModel validaClienteRes { get; set; }
        public ContextoRespuestaTipoModel contextoRespuestaTipo { get; set; }
        public FalloTipoModel falloTipo { get; set; }
    }


    /// <summary>
    /// Top-level shape of the accumulation reply; AcumularFidelizarVenta reads its customer name
    /// and fechaTx.
    /// </summary>
    public class RespuestaAcumularModel
    {
        public ResultAcumulacionModel result { get; set; }
    }

    /// <summary>
    /// Top-level shape of the redemption reply, read by RedimirVenta.
    /// </summary>
    public class RespuestaRedencionLifeMilesModel
    {
        public ResultRedencionLifeMilesModel result { get; set; }
    }

    /// <summary>
    /// Accumulation result; acumulaRedimeClienteRes and contextoRespuestaTipo must both be present
    /// for a true return.
    /// </summary>
    public class ResultAcumulacionModel
    {
        public AcumulaRedimeClienteResModel acumulaRedimeClienteRes { get; set; }
        public ContextoRespuestaTipoAcumularModel contextoRespuestaTipo { get; set; }
        public FalloTipoModel falloTipo { get; set; }
    }

    /// <summary>
    /// Redemption result; its descResponse decides success, and its fechaTx is returned in both
    /// branches.
    /// </summary>
    public class ResultRedencionLifeMilesModel
    {
        public AcumulaRedimeClienteResLifeMilesModel acumulaRedimeClienteRes { get; set; }
        public ContextoRespuestaTipoAcumularModel contextoRespuestaTipo { get; set; }
        public FalloTipoModel falloTipo { get; set; }
    }

    /// <summary>
    /// Top-level shape of the voucher-claim reply.
    /// </summary>
    public class RespuestaReclamarVoucher
    {
        public ResultReclamaVoucherModel result { get; set; }
    }

    /// <summary>
    /// Claim result; it shares the contextoRespuestaTipo type with accumulation and redemption but
    /// uses its own type for acumulaRedimeClienteRes.
    /// </summary>
    public class ResultReclamaVoucherModel
    {
        public AcumulaReclamClienteResModel acumulaRedimeClienteRes { get; set; }
        public ContextoRespuestaTipoAcumularModel contextoRespuestaTipo { get; set; }
        public FalloTipoModel falloTipo { get; set; }
    }

    //Validar Voucher
    public class RespuestaValidacionVoucher
    {
        /// <summary>
        /// Reply wrapper used on the normal path of ValidarVoucher.
        /// </summary>
        public ResultValidadionVoucherModel result { get; set; }
    }
    /// <summary>
    /// Success shape of a voucher check; mensajePer is compared to "Voucher Valido." and monto is a
    /// plain string.
    /// </summary>
    public class ResultValidadionVoucherModel
    {
        public string estado { get; set; }
        public string mensajePer { get; set; }
        public ContextoRespuestaTipoValidaVaucherModel contextoRespuestaTipo { get; set; }
        public FalloTipoValidaVoucherModel falloTipo { get; set; }
        public string monto { get; set; }
    }


    //Validar Voucher Error
    public class RespuestaValidacionVoucherError
    {
        /// <summary>
        /// Reply wrapper used by the ValidarVoucher and ReclamarVoucher fallbacks to read error
        /// details.
        /// </summary>
        public ResultValidadionVoucherErrorModel result { get; set; }
    }
    /// <summary>
    /// Same fields as the success shape except that monto is an object and falloTipo uses the error
    /// model holding errores.valDescError.
    /// </summary>
    public class ResultValidadionVoucherErrorModel
    {
        public string estado { get; set; }
        public string mensajePer { get; set; }
        public ContextoRespuestaTipoValidaVaucherModel contextoRespuestaTipo { get; set; }
        public FalloTipoValidaVoucherErrorModel falloTipo { get; set; }
        public MontoModel monto { get; set; }
    }

    /// <summary>
    /// Gives monto an object shape with a single nil string, so the error reply can be bound where
    /// the success model expects a string.
    /// </summary>
    public class MontoModel
    {
        public string nil { get; set; }
    }


    /// <summary>
    /// Holds one satellite operation: an id, request and response times, the request and response
    /// JSON text, an outcome flag and an operation type id.
    /// </summary>
    public class OperacionSateliteModel
    {
        public int IdOperacionSatelite { get; set; }
        public DateTime FechaPeticion { get; set; }
        public DateTime FechaRespuesta { get; set; }
        public String PeticionJson { get; set; }
        public String Respuesta { get; set; }
        /// <summary>
        /// Exitosa is a public field, while every other member is an auto-property.
        /// </summary>
        public bool Exitosa;
        public string IdTipoOperacion { get; set; }
    }

}
