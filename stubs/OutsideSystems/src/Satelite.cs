// Stand-in de Satelite / Terpel (puerto 8093): credito de flotas con tarjetas (banda, iButton,
// cedula, codigo de barras).
//   /secureservice/integrator.asmx: integrador ASMX (SOAP 1.1, http://GNC.CDC/ServiciosVentaGasSL),
//     ConsultaSaldoME(solicitud) -> TarjetaMEResponse.
//   /rumboho/..., /rumboprocesa/..., /rumboliberacion/... (v1.0/services/SecureService/Integrator):
//     la pasarela que recibe los sobres SOAP escritos a mano (cabecera user_key) con AutorizacionSuministroSL,
//     RegistrarVentaGasSL y LiberarAutorizacionesSL.
// Todas las tramas JSON llegan cifradas con Encripcion.DesEncryptor (AES-256); la clave del cliente
// (NS / NoSeguridad) llega cifrada con Encripcion.Rijndael.Encriptar. La autorizacion reserva el cupo de
// la tarjeta (saldo menos lo reservado, acotado por el cupo de la visita); la venta (IA) la liquida y
// descuenta; la liberacion la devuelve. Una venta con IA 0 es de contado (reenvio FSSL): se registra.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Encripcion;
using Newtonsoft.Json.Linq;

namespace OutsideSystems
{
    public class Satelite : Sistema
    {
        private const string Ns = "http://GNC.CDC/ServiciosVentaGasSL";

        public Satelite(JObject pDatos) : base(pDatos, "Satelite")
        {
        }

        public override bool Atiende(string pRuta)
        {
            return pRuta == "/secureservice/integrator.asmx" || pRuta.EndsWith("/v1.0/services/SecureService/Integrator");
        }

        public override Respuesta Atender(Solicitud pSolicitud)
        {
            Dictionary<string, string> p;
            string operacion = Soap.Leer(pSolicitud.Cuerpo, out p);
            DesEncryptor des = new DesEncryptor();
            if (pSolicitud.Ruta == "/secureservice/integrator.asmx")
            {
                if (operacion != "ConsultaSaldoME")
                    return Soap.Falla("Operacion no soportada: " + operacion);
                return Soap.Responder(Ns, operacion, ConsultarSaldo(JObject.Parse(des.DecryptAES256(p["solicitud"]))), true);
            }
            if (pSolicitud.Encabezados["user_key"] != (string)Datos["UserKey"])
                return new Respuesta { Estado = 401, Cuerpo = "user_key invalida" };
            if (operacion == "AutorizacionSuministroSL" && pSolicitud.Ruta.StartsWith("/rumboho/"))
                return Soap.Responder(Ns, operacion, Autorizar(JObject.Parse(des.DecryptAES256(p["Solicitud"]))), true);
            if (operacion == "RegistrarVentaGasSL" && pSolicitud.Ruta.StartsWith("/rumboprocesa/"))
                return Soap.Responder(Ns, operacion, RegistrarVenta(JObject.Parse(des.DecryptAES256(p["VentaGasSL"]))));
            if (operacion == "LiberarAutorizacionesSL" && pSolicitud.Ruta.StartsWith("/rumboliberacion/"))
                return Soap.Responder(Ns, operacion, Liberar(JObject.Parse(des.DecryptAES256(p["autorizacionesLibres"]))));
            return Soap.Falla("Operacion no soportada en " + pSolicitud.Ruta + ": " + operacion);
        }

        private decimal Reservado(JObject pTarjeta)
        {
            return Lista("Autorizaciones").Where(a => (string)a["Tarjeta"] == (string)pTarjeta["Numero"] && (string)a["Estado"] == "RESERVADA").Sum(a => (decimal)a["Valor"]);
        }

        /// <summary>La clave de la tarjeta llega cifrada (Rijndael.Encriptar); una tarjeta sin clave no la pide.</summary>
        private static bool ClaveValida(JObject pTarjeta, string pClaveCifrada)
        {
            string clave = (string)pTarjeta["Clave"] ?? "";
            return clave == "" || new Rijndael().Encriptar(clave) == pClaveCifrada;
        }

        private string Autorizar(JObject s)
        {
            JObject estacion = Buscar("Estaciones", "PCC", (string)s["PCC"]);
            JObject tarjeta = Lista("Tarjetas").OfType<JObject>().FirstOrDefault(t => (string)t["Tipo"] == (string)s["TI"] && (string)t["Numero"] == (string)s["IB"]);
            decimal disponible = 0m, valor = 0m;
            string mensaje = "OK";
            if (estacion == null)
                mensaje = "Estacion no registrada";
            else if (tarjeta == null)
                mensaje = "Tarjeta no registrada";
            else if ((bool)tarjeta["Bloqueada"])
                mensaje = "Tarjeta bloqueada";
            else if (!ClaveValida(tarjeta, (string)s["NS"]))
                mensaje = "Clave incorrecta";
            else if (!tarjeta["Productos"].Values<string>().Contains((string)s["IP"]))
                mensaje = "Producto no permitido";
            else
            {
                disponible = (decimal)tarjeta["Saldo"] - Reservado(tarjeta);
                valor = Math.Min(disponible, (decimal)tarjeta["CupoVisita"]);
                if (valor <= 0m)
                    mensaje = "Saldo insuficiente";
            }
            int ia = 0;
            if (mensaje == "OK")
            {
                ia = (int)Datos["SiguienteAutorizacion"];
                Datos["SiguienteAutorizacion"] = ia + 1;
                Lista("Autorizaciones").Add(new JObject
                {
                    ["IA"] = ia, ["PCC"] = s["PCC"], ["Tarjeta"] = tarjeta["Numero"], ["Producto"] = s["IP"], ["Precio"] = s["PDV"], ["Kilometraje"] = s["KV"],
                    ["Valor"] = valor, ["Estado"] = "RESERVADA", ["Fecha"] = Ahora()
                });
            }
            bool ok = ia > 0;
            return "<IA>" + ia + "</IA><M>" + Xml(mensaje) + "</M><IFP>" + (ok ? (string)tarjeta["FormaPago"] : "0") + "</IFP><CMV>0</CMV><CMD>"
                + valor.ToString(CultureInfo.InvariantCulture) + "</CMD><SD>" + (disponible - valor).ToString(CultureInfo.InvariantCulture) + "</SD><NC>"
                + Xml(ok ? (string)tarjeta["Nombre"] : "") + "</NC><NI>" + Xml(ok ? (string)tarjeta["Nit"] : "") + "</NI><P>" + Xml(ok ? (string)tarjeta["Placa"] : "")
                + "</P><VII>0</VII>";
        }

        private string RegistrarVenta(JObject v)
        {
            if (Buscar("Estaciones", "PCC", (string)v["IP"]) == null)
                return "Estacion no registrada";
            decimal dinero = decimal.Parse((string)v["V"], CultureInfo.InvariantCulture);
            if ((string)v["IA"] == "0")
            {
                // Venta de contado reenviada (FSSL): se guarda una vez por estacion y recibo.
                Lista("VentasContado").Where(x => (string)x["PCC"] == (string)v["IP"] && (string)x["R"] == (string)v["R"]).ToList().ForEach(x => x.Remove());
                Lista("VentasContado").Add(Venta(v, dinero));
                return "OK";
            }
            JObject autorizacion = Buscar("Autorizaciones", "IA", (string)v["IA"]);
            if (autorizacion == null || (string)autorizacion["PCC"] != (string)v["IP"])
                return "Autorizacion no existe";
            if ((string)autorizacion["Estado"] != "RESERVADA")
                return "Autorizacion ya " + ((string)autorizacion["Estado"]).ToLower();
            if (dinero > (decimal)autorizacion["Valor"])
                return "Venta supera el valor autorizado";
            JObject tarjeta = Buscar("Tarjetas", "Numero", (string)autorizacion["Tarjeta"]);
            tarjeta["Saldo"] = (decimal)tarjeta["Saldo"] - dinero;
            autorizacion["Estado"] = "LIQUIDADA";
            Lista("Ventas").Add(Venta(v, dinero));
            return "OK";
        }

        private static JObject Venta(JObject v, decimal pDinero)
        {
            return new JObject
            {
                ["PCC"] = v["IP"], ["IA"] = v["IA"], ["R"] = v["R"], ["Producto"] = v["PR"], ["Posicion"] = v["NC"], ["Manguera"] = v["NM"],
                ["Dinero"] = pDinero, ["Precio"] = v["PV"], ["Volumen"] = v["VV"], ["FormasPago"] = v["FP"], ["Placa"] = v["P"], ["Fecha"] = v["F"]
            };
        }

        private string Liberar(JObject l)
        {
            JObject estacion = Buscar("Estaciones", "Codigo", (string)l["CODEDS"]);
            JObject autorizacion = Buscar("Autorizaciones", "IA", (string)l["IA"]);
            if (estacion == null || autorizacion == null || (string)autorizacion["PCC"] != (string)estacion["PCC"])
                return "Autorizacion no existe";
            if ((string)autorizacion["Estado"] != "RESERVADA")
                return "Autorizacion ya " + ((string)autorizacion["Estado"]).ToLower();
            autorizacion["Estado"] = "LIBERADA";
            return "OK";
        }

        /// <summary>Saldo de la tarjeta: SaldoDisponible = saldo menos reservas; SaldoAprobacion = lo reservado.</summary>
        private string ConsultarSaldo(JObject c)
        {
            JToken t = c["Tarjeta"];
            string tipo = (string)t["tipoIdentificador"];
            string numero = (string)(tipo == "4" ? t["CodBarras"] : tipo == "3" ? t["BandaMagnetica"] : t["serial"]);
            JObject tarjeta = Lista("Tarjetas").OfType<JObject>().FirstOrDefault(x => (string)x["Tipo"] == tipo && (string)x["Numero"] == numero);
            string mensaje = "";
            if (Buscar("Estaciones", "Codigo", (string)c["Encabezado"]["codEstacion"]) == null)
                mensaje = "Estacion no registrada";
            else if (tarjeta == null)
                mensaje = "Tarjeta no registrada";
            else if (tipo == "3" && !ClaveValida(tarjeta, (string)t["NoSeguridad"]))
                mensaje = "Clave incorrecta";
            if (mensaje != "")
                return "<Mensaje>" + Xml(mensaje) + "</Mensaje><SaldoDisponible>0</SaldoDisponible><SaldoAprobacion>0</SaldoAprobacion>";
            decimal reservado = Reservado(tarjeta);
            return "<Mensaje></Mensaje><SaldoDisponible>" + ((decimal)tarjeta["Saldo"] - reservado).ToString(CultureInfo.InvariantCulture) + "</SaldoDisponible><SaldoAprobacion>"
                + reservado.ToString(CultureInfo.InvariantCulture) + "</SaldoAprobacion><Placa>" + Xml((string)tarjeta["Placa"]) + "</Placa><NombreCliente>"
                + Xml((string)tarjeta["Nombre"]) + "</NombreCliente><NroTarjeta>" + Xml((string)tarjeta["Numero"]) + "</NroTarjeta>";
        }

        private static string Xml(string pTexto)
        {
            return System.Security.SecurityElement.Escape(pTexto ?? "");
        }
    }
}
