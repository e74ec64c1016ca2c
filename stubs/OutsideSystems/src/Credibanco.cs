// Stand-in de TEF Cloud de Credibanco (puerto 8094, /TEFCloud.asmx): servicio ASMX (SOAP 1.1,
// http://tempuri.org/) que lleva las compras de la caja al datafono y trae su respuesta. Aqui el
// datafono del comercio (codigoUnico) es parte del stand-in: cobra la compra a la tarjeta que tiene
// asignada en datos.json (aprueba si le alcanza el cupo, si no responde 51) y la anulacion devuelve el cupo.
//   Token(codigoUnico, usuario, pass) -> el token (vence en MinutosToken) o "ERROR: ..."
//   DatosCompra(codigoUnico, idTransaccion, data "idVenta,valor", token, sobreescribir "S"/"N") -> "OK" o "ERROR: ..."
//   DatosAnulacion(codigoUnico, idTransaccion, data, token, numFactura) -> "OK" o "ERROR: ..."
//   Respuesta(codigoUnico, idTransaccion, token) -> "PENDIENTE" o el resultado del datafono
//     "idVenta,valor,codigoRespuesta,codigoAutorizacion,referencia,franquicia,ultimosDigitos"
//     (la trama que recibe VentaBL.insertarPagoCredibanco; "00" = aprobada), o "ANULADA,referencia"
//   BorrarTransaccion(codigoUnico, idTransaccion, token) -> "OK" o "ERROR: ..."
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace OutsideSystems
{
    public class Credibanco : Sistema
    {
        public Credibanco(JObject pDatos) : base(pDatos, "Credibanco")
        {
        }

        public override bool Atiende(string pRuta)
        {
            return pRuta == "/TEFCloud.asmx";
        }

        public override Respuesta Atender(Solicitud pSolicitud)
        {
            Dictionary<string, string> parametros;
            string operacion = Soap.Leer(pSolicitud.Cuerpo, out parametros);
            Func<string, string> p = nombre => parametros.ContainsKey(nombre) ? parametros[nombre] : null;
            JObject comercio = Buscar("Comercios", "CodigoUnico", p("codigoUnico"));
            string resultado;
            if (comercio == null)
                resultado = "ERROR: Comercio no registrado";
            else if (operacion == "Token")
                resultado = (string)comercio["Usuario"] == p("usuario") && (string)comercio["Clave"] == p("pass") ? EmitirToken(comercio) : "ERROR: Usuario o clave invalidos";
            else if (!TokenValido(comercio, p("token")))
                resultado = "ERROR: Token invalido o vencido";
            else if (operacion == "DatosCompra")
                resultado = Comprar(comercio, p("idTransaccion"), p("data"), p("sobreescribir"));
            else if (operacion == "DatosAnulacion")
                resultado = Anular(comercio, p("idTransaccion"), p("numFactura"));
            else if (operacion == "Respuesta")
                resultado = (string)Transaccion(comercio, p("idTransaccion"))?["Respuesta"] ?? "ERROR: Transaccion no existe";
            else if (operacion == "BorrarTransaccion")
                resultado = Borrar(comercio, p("idTransaccion"));
            else
                return Soap.Falla("Operacion no soportada: " + operacion);
            return Soap.Responder("http://tempuri.org/", operacion, resultado);
        }

        private string EmitirToken(JObject pComercio)
        {
            string token = Guid.NewGuid().ToString("N");
            Lista("Tokens").Add(new JObject { ["Token"] = token, ["CodigoUnico"] = pComercio["CodigoUnico"], ["Vence"] = DateTime.Now.AddMinutes((int)Datos["MinutosToken"]).ToString("s") });
            return token;
        }

        private bool TokenValido(JObject pComercio, string pToken)
        {
            JObject token = Buscar("Tokens", "Token", pToken);
            return token != null && (string)token["CodigoUnico"] == (string)pComercio["CodigoUnico"] && DateTime.Parse((string)token["Vence"]) > DateTime.Now;
        }

        private JObject Transaccion(JObject pComercio, string pIdTransaccion)
        {
            return Lista("Transacciones").OfType<JObject>().FirstOrDefault(t => (string)t["CodigoUnico"] == (string)pComercio["CodigoUnico"] && (string)t["IdTransaccion"] == pIdTransaccion);
        }

        private string Comprar(JObject pComercio, string pIdTransaccion, string pData, string pSobreescribir)
        {
            string[] campos = (pData ?? "").Split(',');
            decimal valor;
            if (campos.Length < 2 || !decimal.TryParse(campos[1], NumberStyles.Number, CultureInfo.InvariantCulture, out valor) || valor <= 0m)
                return "ERROR: Datos de compra invalidos";
            JObject anterior = Transaccion(pComercio, pIdTransaccion);
            if (anterior != null && pSobreescribir != "S")
                return "ERROR: La transaccion ya existe";
            if (anterior != null && (string)anterior["Estado"] == "APROBADA")
                return "ERROR: La transaccion ya fue aprobada";
            anterior?.Remove();
            // El datafono del comercio cobra a su tarjeta: aprueba si alcanza el cupo.
            JObject tarjeta = (JObject)pComercio["Tarjeta"];
            bool aprobada = (decimal)tarjeta["Cupo"] >= valor;
            string autorizacion = aprobada ? ((int)Datos["SiguienteAutorizacion"]).ToString("D6") : "";
            int referencia = (int)Datos["SiguienteReferencia"];
            Datos["SiguienteReferencia"] = referencia + 1;
            if (aprobada)
            {
                tarjeta["Cupo"] = (decimal)tarjeta["Cupo"] - valor;
                Datos["SiguienteAutorizacion"] = (int)Datos["SiguienteAutorizacion"] + 1;
            }
            Lista("Transacciones").Add(new JObject
            {
                ["CodigoUnico"] = pComercio["CodigoUnico"], ["IdTransaccion"] = pIdTransaccion, ["IdVenta"] = campos[0], ["Valor"] = valor,
                ["Estado"] = aprobada ? "APROBADA" : "RECHAZADA", ["Referencia"] = referencia.ToString(),
                ["Respuesta"] = string.Join(",", campos[0], valor.ToString(CultureInfo.InvariantCulture), aprobada ? "00" : "51", autorizacion, referencia.ToString(),
                    (string)tarjeta["Franquicia"], (string)tarjeta["UltimosDigitos"]),
                ["Fecha"] = Ahora()
            });
            return "OK";
        }

        private string Anular(JObject pComercio, string pIdTransaccion, string pNumFactura)
        {
            JObject transaccion = Transaccion(pComercio, pIdTransaccion);
            if (transaccion == null)
                return "ERROR: Transaccion no existe";
            if ((string)transaccion["Estado"] != "APROBADA")
                return "ERROR: La transaccion no esta aprobada";
            if (pNumFactura != (string)transaccion["Referencia"])
                return "ERROR: El recibo no corresponde a la transaccion";
            JObject tarjeta = (JObject)pComercio["Tarjeta"];
            tarjeta["Cupo"] = (decimal)tarjeta["Cupo"] + (decimal)transaccion["Valor"];
            transaccion["Estado"] = "ANULADA";
            transaccion["Respuesta"] = "ANULADA," + (string)transaccion["Referencia"];
            return "OK";
        }

        private string Borrar(JObject pComercio, string pIdTransaccion)
        {
            JObject transaccion = Transaccion(pComercio, pIdTransaccion);
            if (transaccion == null)
                return "ERROR: Transaccion no existe";
            if ((string)transaccion["Estado"] == "APROBADA")
                return "ERROR: Una transaccion aprobada se anula, no se borra";
            transaccion.Remove();
            return "OK";
        }
    }
}
