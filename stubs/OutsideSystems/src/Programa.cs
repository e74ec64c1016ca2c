// Servidor de reemplazo (stand-in) de los sistemas externos que la estacion no puede alcanzar desde
// esta maquina: MasterOnline y Autogas (WCF), Satelite/Terpel (integrador ASMX y sobres SOAP con
// JSON cifrado), Satelite Miles, Campeon, Leal y Leal Coins (REST), Credibanco TEF Cloud (ASMX),
// Texaco y Puntos Colombia (JSON). Escucha solo en 127.0.0.1, un puerto por sistema (Texaco y Puntos
// Colombia comparten el 8090 con prefijos /texaco y /puntoscolombia).
// Los datos (cuentas, vehiculos, tarjetas, clientes, vouchers, precios, credenciales y puertos) salen
// de datos.json (argumento 1; por defecto el que esta junto al ejecutable) y viven en memoria: cada
// arranque parte de ese archivo. GET http://127.0.0.1:<puerto>/estado devuelve lo que guardan los
// sistemas de ese puerto (saldos, reservas, ventas, puntos...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace OutsideSystems
{
    public class Programa
    {
        public static readonly object Candado = new object();

        public static void Main(string[] args)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            string archivo = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "datos.json");
            JObject datos = JObject.Parse(File.ReadAllText(archivo));
            List<Sistema> sistemas = new List<Sistema>
            {
                new FlotaWcf((JObject)datos["MasterOnline"], "MasterOnline", "/ServiceMasterOnline.svc", false),
                new FlotaWcf((JObject)datos["Autogas"], "Autogas", "/ServiceSky.svc", true),
                new Satelite((JObject)datos["Satelite"]),
                new SateliteMiles((JObject)datos["SateliteMiles"]),
                new Campeon((JObject)datos["Campeon"]),
                new Leal((JObject)datos["Leal"]),
                new LealCoins((JObject)datos["LealCoins"]),
                new Credibanco((JObject)datos["Credibanco"]),
                new Texaco((JObject)datos["Texaco"]),
                new PuntosColombia((JObject)datos["PuntosColombia"])
            };
            HttpListener escucha = new HttpListener();
            foreach (int puerto in sistemas.Select(s => s.Puerto).Distinct())
                escucha.Prefixes.Add("http://127.0.0.1:" + puerto + "/");
            escucha.Start();
            Console.WriteLine(DateTime.Now.ToString("s") + " sistemas externos en 127.0.0.1: "
                + string.Join(", ", sistemas.Select(s => s.Nombre + ":" + s.Puerto)));
            while (true)
            {
                HttpListenerContext contexto = escucha.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Atender(contexto, sistemas));
            }
        }

        private static void Atender(HttpListenerContext contexto, List<Sistema> sistemas)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Respuesta respuesta;
            string ruta = contexto.Request.Url.AbsolutePath;
            int puerto = contexto.Request.Url.Port;
            try
            {
                Solicitud solicitud = new Solicitud
                {
                    Metodo = contexto.Request.HttpMethod,
                    Ruta = ruta,
                    Consulta = contexto.Request.QueryString,
                    Encabezados = contexto.Request.Headers,
                    Cuerpo = new StreamReader(contexto.Request.InputStream, Encoding.UTF8).ReadToEnd()
                };
                lock (Candado)
                {
                    List<Sistema> delPuerto = sistemas.Where(s => s.Puerto == puerto).ToList();
                    Sistema sistema = delPuerto.FirstOrDefault(s => s.Atiende(ruta));
                    if (solicitud.Metodo == "GET" && ruta == "/estado")
                        respuesta = Respuesta.Json(new JObject(delPuerto.Select(s => new JProperty(s.Nombre, s.Datos))));
                    else if (sistema == null)
                        respuesta = new Respuesta { Estado = 404, Cuerpo = "No existe " + ruta };
                    else
                        respuesta = sistema.Atender(solicitud);
                }
            }
            catch (Exception ex)
            {
                respuesta = new Respuesta { Estado = 500, Cuerpo = ex.Message };
            }
            Console.WriteLine(DateTime.Now.ToString("s") + " " + puerto + " " + contexto.Request.HttpMethod + " " + ruta + " -> " + respuesta.Estado);
            byte[] bytes = Encoding.UTF8.GetBytes(respuesta.Cuerpo ?? "");
            contexto.Response.StatusCode = respuesta.Estado;
            contexto.Response.ContentType = respuesta.TipoContenido;
            contexto.Response.ContentLength64 = bytes.Length;
            contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
            contexto.Response.Close();
        }
    }

    /// <summary>Un sistema externo: su seccion de datos.json (con su Puerto) y las rutas que atiende.</summary>
    public abstract class Sistema
    {
        public string Nombre;
        public JObject Datos;
        public int Puerto { get { return (int)Datos["Puerto"]; } }

        protected Sistema(JObject pDatos, string pNombre)
        {
            Datos = pDatos;
            Nombre = pNombre;
        }

        public abstract bool Atiende(string pRuta);

        public abstract Respuesta Atender(Solicitud pSolicitud);

        /// <summary>Primer elemento de la lista pLista (de Datos) cuyo campo pCampo es pValor (como texto).</summary>
        protected JObject Buscar(string pLista, string pCampo, object pValor)
        {
            return Lista(pLista).OfType<JObject>().FirstOrDefault(o => (string)o[pCampo] == Convert.ToString(pValor, CultureInfo.InvariantCulture));
        }

        protected JArray Lista(string pLista)
        {
            if (Datos[pLista] == null)
                Datos[pLista] = new JArray();
            return (JArray)Datos[pLista];
        }

        protected static string Ahora()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }

    public class Solicitud
    {
        public string Metodo, Ruta, Cuerpo;
        public System.Collections.Specialized.NameValueCollection Consulta, Encabezados;

        /// <summary>Token de "Authorization: Bearer ..." ("" si no viene).</summary>
        public string Bearer
        {
            get
            {
                string valor = Encabezados["Authorization"] ?? "";
                return valor.StartsWith("Bearer ") ? valor.Substring(7).Trim() : "";
            }
        }
    }

    public class Respuesta
    {
        public int Estado = 200;
        public string TipoContenido = "text/plain; charset=utf-8";
        public string Cuerpo;

        public static Respuesta Json(JToken pCuerpo, int pEstado = 200)
        {
            return new Respuesta { Estado = pEstado, TipoContenido = "application/json; charset=utf-8", Cuerpo = pCuerpo.ToString(Newtonsoft.Json.Formatting.None) };
        }
    }

    /// <summary>SOAP 1.1 document/literal envuelto: lectura de la operacion y sus parametros, y respuesta.</summary>
    public static class Soap
    {
        private const string Sobre = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>Nombre de la operacion (primer elemento del Body) y sus parametros por nombre local.</summary>
        public static string Leer(string pXml, out Dictionary<string, string> pParametros)
        {
            XmlDocument documento = new XmlDocument();
            documento.LoadXml(pXml);
            XmlNamespaceManager ns = new XmlNamespaceManager(documento.NameTable);
            ns.AddNamespace("s", Sobre);
            XmlElement operacion = (XmlElement)documento.SelectSingleNode("/s:Envelope/s:Body/*", ns);
            pParametros = new Dictionary<string, string>();
            foreach (XmlNode hijo in operacion.ChildNodes)
                if (hijo is XmlElement)
                    pParametros[hijo.LocalName] = hijo.InnerText;
            return operacion.LocalName;
        }

        /// <summary>Sobre de respuesta &lt;{op}Response xmlns=ns&gt;&lt;{op}Result&gt;pResultado&lt;/...&gt;; pEsXml: pResultado ya es XML.</summary>
        public static Respuesta Responder(string pNamespace, string pOperacion, string pResultado, bool pEsXml = false)
        {
            string resultado = pEsXml ? pResultado : System.Security.SecurityElement.Escape(pResultado);
            return new Respuesta
            {
                TipoContenido = "text/xml; charset=utf-8",
                Cuerpo = "<?xml version=\"1.0\" encoding=\"utf-8\"?><s:Envelope xmlns:s=\"" + Sobre + "\"><s:Body><" + pOperacion + "Response xmlns=\""
                    + pNamespace + "\"><" + pOperacion + "Result>" + resultado + "</" + pOperacion + "Result></" + pOperacion + "Response></s:Body></s:Envelope>"
            };
        }

        public static Respuesta Falla(string pMensaje)
        {
            return new Respuesta
            {
                Estado = 500,
                TipoContenido = "text/xml; charset=utf-8",
                Cuerpo = "<?xml version=\"1.0\" encoding=\"utf-8\"?><s:Envelope xmlns:s=\"" + Sobre + "\"><s:Body><s:Fault><faultcode>s:Client</faultcode><faultstring>"
                    + System.Security.SecurityElement.Escape(pMensaje) + "</faultstring></s:Fault></s:Body></s:Envelope>"
            };
        }
    }
}
