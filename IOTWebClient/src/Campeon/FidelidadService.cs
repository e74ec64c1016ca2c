/*
 * Sends card lookups and sale accruals to a loyalty REST endpoint whose URL comes from the
 * UrlCampeon app setting, read once in the constructor. Each method serializes a model to JSON and
 * writes it as the body of a POST. It then reads the whole reply and parses it with JsonService.
 * Any exception raised inside either try block is caught and reported through the return value and
 * the out parameters.
 */
using Entidades;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;

namespace IOTWebClient.Campeon
{
    public class FidelidadService
    {
        /// <summary>
        /// If the UrlCampeon setting is missing this is null, WebRequest.Create then throws, and
        /// the catch blocks turn that into a failed result.
        /// </summary>
        private string urlRest;
        private string clientId;
        private string clientSecret;

        public FidelidadService()
        {
            urlRest = ConfigurationManager.AppSettings["UrlCampeon"];
        }

        /// <summary>
        /// Looks up the card given in pDocumento with the ClientePuntajeTarjeta operation.
        /// pRespuestaJson receives the raw reply, or the exception text on failure.
        /// errorComunicacion is true exactly when the catch block ran.
        /// </summary>
        public ClienteCampeonResModel validarCliente(int CodigoEstacion, string pTipoDocumento, string pDocumento, string pClientId, string pClientSecret, out string pRespuestaJson, out bool errorComunicacion)
        {
            try
            {
                //Escritura del JSON 
                string json = JsonConvert.SerializeObject(new ClienteCampeonModel
                {
                    controller = "ClientePuntajeTarjeta",
                    clienteTarjeta = pDocumento,
                    usuario = pClientId,
                    contrasena = pClientSecret
                });

                WebRequest request = WebRequest.Create(urlRest);
                request.Method = "POST";
                // ContentLength must match the encoded byte count, not the string length, so that
                // non-ASCII characters in names or documents are sized correctly.
                byte[] byteArray = Encoding.UTF8.GetBytes(json);
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = byteArray.Length;
                Stream dataStream = request.GetRequestStream();
                dataStream.Write(byteArray, 0, byteArray.Length);
                // The request stream is closed before GetResponse so that the full body has been
                // written when the response is requested.
                dataStream.Close();

                // GetResponse throws a WebException for HTTP error statuses, so a server error
                // also lands in the catch block and sets errorComunicacion to true.
                WebResponse response = request.GetResponse();
                Stream stream = response.GetResponseStream();
                StreamReader reader = new StreamReader(stream);
                string responseFromServer = reader.ReadToEnd();
                // This is set before parsing, but if parsing throws, the catch block overwrites it
                // with the exception message.
                pRespuestaJson = responseFromServer;

                ClienteCampeonResModel dataResult = JsonService.DeserializeJSon<ClienteCampeonResModel>(responseFromServer);

                reader.Close();
                stream.Close();
                response.Close();
                errorComunicacion = false;
                return dataResult;
            }
            catch (Exception e)
            {
                // This fallback keeps callers from receiving null. The zero and empty values let
                // them read every field without extra checks.
                ClienteCampeonResModel res = new ClienteCampeonResModel();
                res.success = false;
                res.message = e.Message;
                res.msgnum = "0";
                res.puntosdisponibles = "0";
                res.codigobarras = "";
                res.ClienteNombre = "";
                res.ClienteApellido = "";
                errorComunicacion = true;
                pRespuestaJson = e.Message;
                return res;
            }

        }

        /// <summary>
        /// Returns the reply's success flag, so a rejected sale returns false; the points are not
        /// read.
        /// </summary>
        public bool AcumularFidelizarVenta(string pNumeroComercio, string codigoProducto, string pTipoDocumento, string pDocumento,
                                          string pClientId, string pClientSecret, Venta datosFidelizarVenta, out string mensajeRespuesta,
                                           out string fechaRespuesta, out string jsonEnvio, out string jsonRespuesta)
        {
            jsonEnvio = "";
            jsonRespuesta = "";

            // The body uses the Venta operation. It copies the sale id, times, position, hose and
            // amounts from datosFidelizarVenta, sends the turn as 0 and the optional card, time,
            // energy and points fields as empty strings, and puts pNumeroComercio in the station
            // field.
            try
            {
                //Escritura del JSON 

                string json = JsonConvert.SerializeObject(new AcumulaCampeonModel
                {
                    Controller = "Venta",
                    VGNumeroTransaccion = datosFidelizarVenta.idVenta.ToString(),
                    VGFechaHoraIniTanqueo = datosFidelizarVenta.fechaInicial.ToString("yyyy-MM-dd HH:mm:ss"),
                    VGFechahoraFinTanqueo = datosFidelizarVenta.fechaFinal.ToString("yyyy-MM-dd HH:mm:ss"),
                    VGNumeroTurno = 0,/*Asi o no digitarlo el campo*/
                    VGPosicion = datosFidelizarVenta.numeroPosicionLocal,
                    VGManguera = datosFidelizarVenta.numeroGradoLocal,
                    VGTipoCombustible = codigoProducto,/*ACPM o Gasolina o se le parsea el nombre*/
                    VGDineroTanqueado = Convert.ToDouble(datosFidelizarVenta.dinero),
                    VGMetrosCubicosTanqueados = Convert.ToDouble(datosFidelizarVenta.volumen),
                    VGPrecioMetroCubico = Convert.ToDouble(datosFidelizarVenta.precio),/*Double*/
                    VGNumeroTarjeta = pDocumento,
                    VGConsecutivoTarjeta = "",/*Opcional*/
                    VGTiempoTanqueo = "",/*Opcional*/
                    VGIdEnergia = "",/*Opcional*/
                    VGPuntosObtenidos = "",/*Opcional*/
                    VGEstacion = pNumeroComercio,/*Destinatario de la informacion, debe ser en minuscula*/
                    Usuario = pClientId,
                    Contrasena = pClientSecret,
                });

                // The post and read steps match validarCliente: a UTF-8 body with its byte length,
                // the request stream closed before GetResponse, and the full reply read as a
                // string.
                WebRequest request = WebRequest.Create(urlRest);
                request.Method = "POST";
                byte[] byteArray = Encoding.UTF8.GetBytes(json);
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = byteArray.Length;
                Stream dataStream = request.GetRequestStream();
                dataStream.Write(byteArray, 0, byteArray.Length);
                dataStream.Close();

                // Get the response.
                WebResponse response = request.GetResponse();

                // Get the stream containing content returned by the server.
                Stream stream = response.GetResponseStream();

                // Open the stream using a StreamReader for easy access.
                StreamReader reader = new StreamReader(stream);
                // Read the content.
                string responseFromServer = reader.ReadToEnd();
                // The raw reply is kept here before parsing, and the catch block replaces it with
                // the exception text if anything after this point throws.
                jsonRespuesta = responseFromServer;

                AcumulaCampeonResModel dataResult = JsonService.DeserializeJSon<AcumulaCampeonResModel>(responseFromServer);

                reader.Close();
                stream.Close();
                response.Close();

                // On success, mensajeRespuesta is empty and fechaRespuesta is the local time
                // formatted with the current culture's default pattern.
                mensajeRespuesta = "";
                fechaRespuesta = DateTime.Now.ToString();
                return dataResult.success;
            }
            catch (Exception e)
            {
                // On failure, both text outputs carry the exception message and the time is still
                // stamped, so callers can log the attempt either way.
                jsonRespuesta = e.Message;
                mensajeRespuesta = e.Message;
                fechaRespuesta = DateTime.Now.ToString();
                return false;
            }
        }
    }
}
