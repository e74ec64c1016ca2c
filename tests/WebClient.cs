using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;

namespace IOT.Tests
{
    /// <summary>
    /// Browser stand-in for the Web Forms pages served at BaseUrl (IOT_WEB_URL, default
    /// http://127.0.0.1:8080/): keeps cookies, follows redirects, and posts a page's form back the way
    /// a browser does (hidden fields, text boxes, checked boxes, selected options), with the fields a
    /// test sets. Client names are Mono's old style: "ctl00$ContentPlaceHolder1$TextBoxX".
    /// </summary>
    public class WebClient : IDisposable
    {
        public static string BaseUrl = Environment.GetEnvironmentVariable("IOT_WEB_URL") ?? "http://127.0.0.1:8080/";

        private readonly HttpClient http;

        public CookieContainer Cookies { get; } = new CookieContainer();
        /// <summary>Last page received (raw HTML) and where it came from after redirects.</summary>
        public string Html { get; private set; } = "";
        public Uri Url { get; private set; }
        public HttpStatusCode Status { get; private set; }
        /// <summary>Media type of the last response (text/html, or the type of a file a page sends).</summary>
        public string TipoContenido { get; private set; }

        public WebClient()
        {
            HttpClientHandler handler = new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = true };
            http = new HttpClient(handler) { BaseAddress = new Uri(BaseUrl), Timeout = TimeSpan.FromSeconds(120) };
        }

        public string Get(string pagina)
        {
            return Leer(http.GetAsync(pagina).GetAwaiter().GetResult());
        }

        /// <summary>
        /// Posts the form of the last page back to it. campos: name, value pairs; a null value
        /// leaves the field out (an unchecked box).
        /// </summary>
        public string Post(params string[] campos)
        {
            Dictionary<string, string> datos = CamposFormulario(Html);
            for (int i = 0; i + 1 < campos.Length; i += 2)
            {
                if (campos[i + 1] == null) datos.Remove(campos[i]);
                else datos[campos[i]] = campos[i + 1];
            }
            string accion = Url.AbsolutePath.TrimStart('/');
            Match form = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"");
            if (form.Success) accion = WebUtility.HtmlDecode(form.Groups[1].Value).TrimStart('.', '/');
            return Leer(http.PostAsync(accion, new FormUrlEncodedContent(datos)).GetAwaiter().GetResult());
        }

        /// <summary>What a LinkButton / AutoPostBack control does: __doPostBack(target, argument).</summary>
        public string PostBack(string eventTarget, params string[] campos)
        {
            List<string> todos = new List<string> { "__EVENTTARGET", eventTarget, "__EVENTARGUMENT", "" };
            todos.AddRange(campos);
            return Post(todos.ToArray());
        }

        /// <summary>PostBack with one file field sent as a browser sends a chosen file (multipart form).</summary>
        public string PostBackArchivo(string eventTarget, string campoArchivo, string nombreArchivo, byte[] contenido, params string[] campos)
        {
            Dictionary<string, string> datos = CamposFormulario(Html);
            datos["__EVENTTARGET"] = eventTarget;
            datos["__EVENTARGUMENT"] = "";
            for (int i = 0; i + 1 < campos.Length; i += 2) datos[campos[i]] = campos[i + 1];
            MultipartFormDataContent formulario = new MultipartFormDataContent();
            foreach (KeyValuePair<string, string> campo in datos)
                formulario.Add(Parte(new ByteArrayContent(Encoding.UTF8.GetBytes(campo.Value)), campo.Key, null));
            formulario.Add(Parte(new ByteArrayContent(contenido), campoArchivo, nombreArchivo));
            Match form = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"");
            string accion = form.Success ? WebUtility.HtmlDecode(form.Groups[1].Value).TrimStart('.', '/') : Url.AbsolutePath.TrimStart('/');
            return Leer(http.PostAsync(accion, formulario).GetAwaiter().GetResult());
        }

        private static HttpContent Parte(HttpContent parte, string nombre, string archivo)
        {
            parte.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data") { Name = "\"" + nombre + "\"", FileName = archivo == null ? null : "\"" + archivo + "\"" };
            return parte;
        }

        /// <summary>Signs in on Default.aspx; ends on Home.aspx when the user and password are right.</summary>
        public string Ingresar(string usuario = "admin", string clave = "admin", bool recordarme = false)
        {
            Get("Default.aspx");
            return PostBack("LinkButtonIngresar", "TextBoxUsuario", usuario, "TextBoxContrasena", clave,
                "CheckBoxRecordarme", recordarme ? "on" : null);
        }

        /// <summary>Calls a [WebMethod] of a page as the browser script does; returns the JSON ({"d": ...}).</summary>
        /// <summary>Enables a station module on the station modules page as a user would (already there is fine), then opens Home so the session and menu see it.</summary>
        public void HabilitarModulo(string modulo)
        {
            const string P = "ctl00$ContentPlaceHolder1$";
            Get("InsertarModuloEstacion.aspx");
            PostBack(P + "LinkButtonConfirmar", P + "DropDownListModuloSky", modulo, P + "TextBoxPrecio", "0",
                P + "TextBoxFechaInicioOperacion", "2024-01-01", P + "TextBoxFechaVencimientoLicencia", "2030-01-01",
                P + "TextBoxFechaRenovacionContrato", "2030-01-01", P + "DropDownListActivo", "True");
            Xunit.Assert.Matches("Actividad ejecutada exitosamente|Módulo ya existe", Texto("LabelMensaje"));
            Get("Home.aspx");
        }

        public string PageMethod(string pagina, string metodo, string json)
        {
            StringContent contenido = new StringContent(json, Encoding.UTF8, "application/json");
            HttpResponseMessage respuesta = http.PostAsync(pagina + "/" + metodo, contenido).GetAwaiter().GetResult();
            return respuesta.Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }

        /// <summary>prefijo followed by 8 random characters: names, codes and plates no other test uses.</summary>
        public static string Unico(string prefijo)
        {
            return prefijo + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
        }

        /// <summary>True when the page, with entities decoded, contains the text.</summary>
        public bool Contiene(string texto)
        {
            return WebUtility.HtmlDecode(Html).Contains(texto);
        }

        /// <summary>Decoded text inside the element whose id ends with the given id (null if none).</summary>
        public string Texto(string id)
        {
            Match m = Regex.Match(Html, "<(\\w+)[^>]*\\bid=\"(?:[\\w]*_)?" + Regex.Escape(id) + "\"[^>]*>(.*?)</\\1>", RegexOptions.Singleline);
            return m.Success ? WebUtility.HtmlDecode(Regex.Replace(m.Groups[2].Value, "<[^>]+>", "")).Trim() : null;
        }

        /// <summary>Name/value of every field a browser would send from this HTML (no buttons).</summary>
        public static Dictionary<string, string> CamposFormulario(string html)
        {
            Dictionary<string, string> campos = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(html, "<input\\b[^>]*>"))
            {
                Dictionary<string, string> a = Atributos(input.Value);
                string tipo = a.ContainsKey("type") ? a["type"].ToLowerInvariant() : "text";
                if (!a.ContainsKey("name") || tipo == "submit" || tipo == "button" || tipo == "image" || tipo == "file") continue;
                if ((tipo == "checkbox" || tipo == "radio") && !a.ContainsKey("checked")) continue;
                campos[a["name"]] = a.ContainsKey("value") ? a["value"] : (tipo == "checkbox" || tipo == "radio" ? "on" : "");
            }
            foreach (Match select in Regex.Matches(html, "<select\\b([^>]*)>(.*?)</select>", RegexOptions.Singleline))
            {
                Dictionary<string, string> a = Atributos(select.Groups[1].Value);
                if (!a.ContainsKey("name")) continue;
                string valor = null;
                foreach (Match opcion in Regex.Matches(select.Groups[2].Value, "<option\\b([^>]*)>"))
                {
                    Dictionary<string, string> o = Atributos(opcion.Groups[1].Value);
                    if (valor == null || o.ContainsKey("selected")) valor = o.ContainsKey("value") ? o["value"] : "";
                    if (o.ContainsKey("selected")) break;
                }
                if (valor != null) campos[a["name"]] = valor;
            }
            foreach (Match area in Regex.Matches(html, "<textarea\\b([^>]*)>(.*?)</textarea>", RegexOptions.Singleline))
            {
                Dictionary<string, string> a = Atributos(area.Groups[1].Value);
                if (a.ContainsKey("name")) campos[a["name"]] = WebUtility.HtmlDecode(area.Groups[2].Value.TrimStart('\r', '\n'));
            }
            return campos;
        }

        private static Dictionary<string, string> Atributos(string etiqueta)
        {
            Dictionary<string, string> a = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match m in Regex.Matches(etiqueta, "([\\w:$-]+)(?:=\"([^\"]*)\")?"))
                a[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            return a;
        }

        private string Leer(HttpResponseMessage respuesta)
        {
            Status = respuesta.StatusCode;
            Url = respuesta.RequestMessage.RequestUri;
            TipoContenido = respuesta.Content.Headers.ContentType == null ? null : respuesta.Content.Headers.ContentType.MediaType;
            Html = respuesta.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            return Html;
        }

        public void Dispose()
        {
            http.Dispose();
        }
    }
}
