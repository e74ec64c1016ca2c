// Cliente del programa de fidelizacion Puntos Colombia, escrito a partir de su llamador en
// IOTControl.VentaBL (el codigo original no trae el protocolo).
//
// Protocolo (JSON sobre HTTP, UTF-8, definido aqui; un servidor de reemplazo debe seguirlo):
//   URL base: appSettings "UrlPuntosColombia", por defecto http://127.0.0.1:8090/puntoscolombia
//   POST <base>/RenovarAccessToken
//     { "ClientId", "ClientSecret" }   (appSettings "ClientIdPuntosColombia" y
//                                       "ClientSecretPuntosColombia", vacios por defecto)
//     -> 200 { "AccessToken" }
//   POST <base>/AcumularFidelizarVenta   con cabecera Authorization: Bearer <AccessToken>
//     { "UaOrigen" (NCOM del modulo), "Lcod" (LCOD del modulo), "IdFamiliaProducto",
//       "TipoIdentificacion" ("2" CC, "3" CE, "4" PAS u otro codigo), "Identificacion",
//       "IdVenta": int, "IdVentaLocal": int, "IdEstacion": int, "IdPosicion": int,
//       "IdIslero": int, "Volumen", "Dinero", "Precio", "FechaFinal" (ISO 8601 hora local),
//       "DatoAdicional" }
//     -> 200 { "mainBalance": { "pointsEarned": int, "bonusPointsEarned": int,
//                               "pointsBalance": int, "pointsBurned": int },
//              "approbationNumber" }
//     -> 4xx { "errorCode", "errorMsg" }   (rechazo; la venta queda sincronizada con ese codigo)
// AcumularFidelizarVenta devuelve true con estado 2xx o con un cuerpo que trae "errorCode"
// (VentaBL distingue por "pointsEarned"/"errorCode"); false si no hubo respuesta valida.
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using Entidades;
using Newtonsoft.Json;

namespace IOTWebClient.PuntosColombia
{
    public class PuntosColombiaService
    {
        private string _urlBase;

        public PuntosColombiaService()
        {
            string url = ConfigurationManager.AppSettings["UrlPuntosColombia"];
            _urlBase = (string.IsNullOrEmpty(url) ? "http://127.0.0.1:8090/puntoscolombia" : url).TrimEnd('/');
        }

        public void RenovarAccessToken(out string accessToken)
        {
            accessToken = "";
            try
            {
                string cuerpo = JsonConvert.SerializeObject(new SolicitudTokenPuntosColombiaModel
                {
                    ClientId = ConfigurationManager.AppSettings["ClientIdPuntosColombia"] ?? "",
                    ClientSecret = ConfigurationManager.AppSettings["ClientSecretPuntosColombia"] ?? ""
                });
                string respuesta;
                if (EnviarPost(_urlBase + "/RenovarAccessToken", cuerpo, null, out respuesta))
                {
                    TokenPuntosColombiaModel token = JsonConvert.DeserializeObject<TokenPuntosColombiaModel>(respuesta);
                    accessToken = token == null || token.AccessToken == null ? "" : token.AccessToken;
                }
            }
            catch (Exception)
            {
                accessToken = "";
            }
        }

        public bool AcumularFidelizarVenta(string pUaOrigen, string pLcod, string pIdFamiliaProducto, string pTipoIdentificacion, string pIdentificacion,
            string pAccessToken, Venta pVenta, string pDatoAdicional, out string codigoError, out string mensajeError, out string urlServicio, out string jsonRespuesta)
        {
            codigoError = "";
            mensajeError = "";
            jsonRespuesta = "";
            string url = _urlBase + "/AcumularFidelizarVenta";
            string cuerpo = JsonConvert.SerializeObject(new AcumulacionPuntosColombiaModel
            {
                UaOrigen = pUaOrigen,
                Lcod = pLcod,
                IdFamiliaProducto = pIdFamiliaProducto,
                TipoIdentificacion = pTipoIdentificacion,
                Identificacion = pIdentificacion,
                IdVenta = pVenta.idVenta,
                IdVentaLocal = pVenta.idVentaLocal,
                IdEstacion = pVenta.idEstacion,
                IdPosicion = pVenta.idPosicion,
                IdIslero = pVenta.idIslero,
                Volumen = pVenta.volumen,
                Dinero = pVenta.dinero,
                Precio = pVenta.precio,
                FechaFinal = pVenta.fechaFinal,
                DatoAdicional = pDatoAdicional
            });
            urlServicio = url + " " + cuerpo;
            try
            {
                bool exitoso = EnviarPost(url, cuerpo, pAccessToken, out jsonRespuesta);
                if (jsonRespuesta.Contains("errorCode"))
                {
                    ErrorAcumulacion error = JsonConvert.DeserializeObject<ErrorAcumulacion>(jsonRespuesta);
                    codigoError = error.errorCode;
                    mensajeError = error.errorMsg;
                }
                return exitoso || codigoError != "";
            }
            catch (Exception ex)
            {
                codigoError = "ERROR";
                mensajeError = ex.Message;
                if (jsonRespuesta == "")
                {
                    jsonRespuesta = ex.Message;
                }
                return false;
            }
        }

        /// <summary>
        /// Envia el cuerpo por POST y deja en pRespuesta el cuerpo recibido, tambien cuando el
        /// estado HTTP es de error. Devuelve true solo con estado 2xx. Sin respuesta del servidor
        /// lanza la WebException.
        /// </summary>
        private bool EnviarPost(string pUrl, string pCuerpo, string pAccessToken, out string pRespuesta)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(pUrl);
            request.Method = "POST";
            request.ContentType = "application/json";
            request.Timeout = 15000;
            if (!string.IsNullOrEmpty(pAccessToken))
            {
                request.Headers["Authorization"] = "Bearer " + pAccessToken;
            }
            byte[] datos = Encoding.UTF8.GetBytes(pCuerpo);
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(datos, 0, datos.Length);
            }
            HttpWebResponse response;
            bool exitoso = true;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                response = (HttpWebResponse)ex.Response;
                exitoso = false;
            }
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                pRespuesta = reader.ReadToEnd();
            }
            return exitoso;
        }
    }

    // Modelos JSON del protocolo descrito arriba (nombres = llaves JSON). Las respuestas de
    // acumulacion se leen en VentaBL con Entidades.RootObjectAcumulacion y ErrorAcumulacion.

    public class SolicitudTokenPuntosColombiaModel
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
    }

    public class TokenPuntosColombiaModel
    {
        public string AccessToken { get; set; }
    }

    public class AcumulacionPuntosColombiaModel
    {
        public string UaOrigen { get; set; }
        public string Lcod { get; set; }
        public string IdFamiliaProducto { get; set; }
        public string TipoIdentificacion { get; set; }
        public string Identificacion { get; set; }
        public int IdVenta { get; set; }
        public int IdVentaLocal { get; set; }
        public int IdEstacion { get; set; }
        public int IdPosicion { get; set; }
        public int IdIslero { get; set; }
        public decimal Volumen { get; set; }
        public decimal Dinero { get; set; }
        public decimal Precio { get; set; }
        public DateTime FechaFinal { get; set; }
        public string DatoAdicional { get; set; }
    }
}
