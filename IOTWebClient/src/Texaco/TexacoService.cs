// Cliente del sistema de credito de flotas Texaco, escrito a partir de sus llamadores en
// IOTControl.CreditoBL (el codigo original no trae el protocolo).
//
// Protocolo (JSON sobre HTTP, UTF-8, definido aqui; un servidor de reemplazo debe seguirlo):
//   URL base: appSettings "UrlTexaco", por defecto http://127.0.0.1:8090/texaco
//   Todas las operaciones son POST <base>/<Operacion> con Content-Type application/json y
//   responden 200 con un cuerpo JSON. Fechas ISO 8601 "yyyy-MM-ddTHH:mm:ss[.fff]" (hora local
//   de la EDS, como las escribe Newtonsoft.Json), numeros JSON con punto decimal. Usuario = CodigoEDS y Cuenta = Clave del modulo FLTEX.
//   POST <base>/AutorizacionTexaco
//     { "Usuario", "Cuenta", "CodigoProducto": int, "Kilometraje": int, "IdentificadorWeb",
//       "TipoIdentificador", "Placa" }
//     -> { "NumeroAutorizacionTexaco": int (> 0 aprobado, 0 rechazado), "Mensaje",
//          "NombreCliente", "Placa", "PPUTexaco": decimal, "ValorAutorizacion": number }
//   POST <base>/RegistrarVentaCombustible
//     { "Usuario", "Cuenta", "CodigoProducto": int, "NumeroAutorizacion", "IdVentaLocal": int,
//       "FechaInicial", "FechaFinal", "Posicion": int, "Manguera": int, "Volumen", "Dinero",
//       "Precio", "Kilometraje": int, "Placa", "IdentificadorWeb", "Turno": int, "CedulaIslero" }
//     -> { "Exitoso": bool, "Mensaje" }
//   POST <base>/LiberarCupo
//     { "Usuario", "Cuenta", "NumeroAutorizacion" }
//     -> { "Exitoso": bool, "Mensaje" }
// Cada metodo devuelve por sus parametros out el JSON enviado y la respuesta recibida (o el
// texto del error), que CreditoBL guarda en el log de operaciones web.
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using Entidades;
using Newtonsoft.Json;

namespace IOTWebClient.Texaco
{
    public class TexacoService
    {
        private string _urlBase;

        public TexacoService()
        {
            string url = ConfigurationManager.AppSettings["UrlTexaco"];
            _urlBase = (string.IsNullOrEmpty(url) ? "http://127.0.0.1:8090/texaco" : url).TrimEnd('/');
        }

        public AutorizacionTexacoModel AutorizacionTexaco(string pUsuario, string pCuenta, int pCodigoProducto, int pKilometraje, string pIdentificadorWeb,
            string pTipoIdentificador, string pPlaca, out string jsonEnvio, out string jsonRespuesta)
        {
            jsonEnvio = JsonConvert.SerializeObject(new SolicitudAutorizacionTexacoModel
            {
                Usuario = pUsuario,
                Cuenta = pCuenta,
                CodigoProducto = pCodigoProducto,
                Kilometraje = pKilometraje,
                IdentificadorWeb = pIdentificadorWeb,
                TipoIdentificador = pTipoIdentificador,
                Placa = pPlaca
            });
            jsonRespuesta = "";
            try
            {
                jsonRespuesta = EnviarPost("AutorizacionTexaco", jsonEnvio);
                return JsonConvert.DeserializeObject<AutorizacionTexacoModel>(jsonRespuesta);
            }
            catch (Exception ex)
            {
                if (jsonRespuesta == "")
                {
                    jsonRespuesta = ex.Message;
                }
                return new AutorizacionTexacoModel { NumeroAutorizacionTexaco = 0, Mensaje = "Error Texaco: " + ex.Message };
            }
        }

        public bool RegistrarVentaCombustible(string pUsuario, string pCuenta, int pCodigoProducto, Venta pVenta, int pTurno, string pCedulaIslero,
            out string jsonEnvio, out string jsonRespuesta)
        {
            jsonEnvio = JsonConvert.SerializeObject(new SolicitudVentaTexacoModel
            {
                Usuario = pUsuario,
                Cuenta = pCuenta,
                CodigoProducto = pCodigoProducto,
                NumeroAutorizacion = pVenta.numeroAutorizacionOnLine,
                IdVentaLocal = pVenta.idVentaLocal,
                FechaInicial = pVenta.fechaInicial,
                FechaFinal = pVenta.fechaFinal,
                Posicion = pVenta.numeroPosicionLocal,
                Manguera = pVenta.numeroGradoLocal,
                Volumen = pVenta.volumen,
                Dinero = pVenta.dinero,
                Precio = pVenta.precio,
                Kilometraje = pVenta.kilometraje,
                Placa = pVenta.placa,
                IdentificadorWeb = pVenta.identificadorWeb,
                Turno = pTurno,
                CedulaIslero = pCedulaIslero
            });
            return EnviarOperacion("RegistrarVentaCombustible", jsonEnvio, out jsonRespuesta);
        }

        public bool LiberarCupo(string pUsuario, string pCuenta, string pNumeroAutorizacion, out string jsonEnvio, out string jsonRespuesta)
        {
            jsonEnvio = JsonConvert.SerializeObject(new SolicitudLiberarCupoTexacoModel
            {
                Usuario = pUsuario,
                Cuenta = pCuenta,
                NumeroAutorizacion = pNumeroAutorizacion
            });
            return EnviarOperacion("LiberarCupo", jsonEnvio, out jsonRespuesta);
        }

        private bool EnviarOperacion(string pOperacion, string pJsonEnvio, out string jsonRespuesta)
        {
            try
            {
                jsonRespuesta = EnviarPost(pOperacion, pJsonEnvio);
                OperacionTexacoModel operacion = JsonConvert.DeserializeObject<OperacionTexacoModel>(jsonRespuesta);
                return operacion != null && operacion.Exitoso;
            }
            catch (Exception ex)
            {
                jsonRespuesta = ex.Message;
                return false;
            }
        }

        private string EnviarPost(string pOperacion, string pCuerpo)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_urlBase + "/" + pOperacion);
            request.Method = "POST";
            request.ContentType = "application/json";
            request.Timeout = 15000;
            byte[] datos = Encoding.UTF8.GetBytes(pCuerpo);
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(datos, 0, datos.Length);
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
