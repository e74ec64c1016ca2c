// Stand-in del programa de fidelizacion Satelite Miles (puerto 8095), REST con autenticacion Basic:
//   PUT  /venta/v1.0/venta  validaCliente
//   POST /venta/v1.0/venta  acumulaRedimeCliente: Acumulacion (millas por valor pagado), Redencion (paga con
//        millas, medio 31, con pin) y Reclamacion (paga con vouchers, medio 32; cada voucher vale una vez)
//   POST /validacionvoucher/v1.0/validacionvoucher
// El documento y el pin llegan cifrados con Encripcion.Rijndael.EncriptarIdCliente; se comparan cifrando
// los del archivo de datos.
using System;
using System.Linq;
using System.Text;
using Encripcion;
using Newtonsoft.Json.Linq;

namespace OutsideSystems
{
    public class SateliteMiles : Sistema
    {
        public SateliteMiles(JObject pDatos) : base(pDatos, "SateliteMiles")
        {
        }

        public override bool Atiende(string pRuta)
        {
            return pRuta == "/venta/v1.0/venta" || pRuta == "/validacionvoucher/v1.0/validacionvoucher";
        }

        public override Respuesta Atender(Solicitud pSolicitud)
        {
            string basic = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes((string)Datos["Usuario"] + ":" + (string)Datos["Clave"]));
            if (pSolicitud.Encabezados["Authorization"] != basic)
                return Respuesta.Json(Fallo("Credenciales invalidas"), 401);
            JObject cuerpo = JObject.Parse(pSolicitud.Cuerpo);
            if (pSolicitud.Ruta == "/validacionvoucher/v1.0/validacionvoucher")
                return Respuesta.Json(ValidarVoucher(cuerpo));
            if (pSolicitud.Metodo == "PUT")
                return Respuesta.Json(ValidarCliente(cuerpo));
            return Respuesta.Json(AcumularRedimir((JObject)cuerpo["acumulaRedimeCliente"]));
        }

        private static JObject Fallo(string pMensaje)
        {
            return new JObject { ["result"] = new JObject { ["falloTipo"] = new JObject { ["errores"] = new JObject { ["valDescError"] = pMensaje } } } };
        }

        private static JObject Contexto()
        {
            return new JObject { ["fechaTx"] = Ahora() };
        }

        private JObject Cliente(JToken pTipoDocumento)
        {
            Rijndael rijndael = new Rijndael();
            return Lista("Clientes").OfType<JObject>().FirstOrDefault(c => (string)c["TipoDocumento"] == (string)pTipoDocumento["codTipoidentificacion"]
                && rijndael.EncriptarIdCliente((string)c["Documento"]) == (string)pTipoDocumento["valNumeroIdentificacion"]);
        }

        private JObject ValidarCliente(JObject pCuerpo)
        {
            JObject cliente = Cliente(pCuerpo["validaCliente"]["tipoDocumento"]);
            return new JObject
            {
                ["result"] = new JObject
                {
                    ["validaClienteRes"] = new JObject
                    {
                        ["confirm"] = cliente != null,
                        ["nombreCliente"] = cliente == null ? "" : (string)cliente["Nombre"],
                        ["mensajePer"] = cliente == null ? "Cliente no inscrito en Satelite Miles" : "Cliente inscrito"
                    },
                    ["contextoRespuestaTipo"] = Contexto()
                }
            };
        }

        /// <summary>Respuesta de acumulacion, redencion o reclamacion con descResponse (y millas).</summary>
        private static JObject Resultado(JObject pCliente, string pDescripcion)
        {
            return new JObject
            {
                ["result"] = new JObject
                {
                    ["acumulaRedimeClienteRes"] = new JObject
                    {
                        ["descResponse"] = pDescripcion,
                        ["nombreCliente"] = pCliente == null ? "" : (string)pCliente["Nombre"],
                        ["saldoMillas"] = pCliente == null ? 0 : (int)pCliente["Millas"]
                    },
                    ["contextoRespuestaTipo"] = Contexto()
                }
            };
        }

        private JObject AcumularRedimir(JObject a)
        {
            JObject cliente = Cliente(a["tipoDocumento"]);
            string tipo = (string)a["tipoTransaccion"];
            decimal valor = (decimal)a["valorPagar"];
            if (cliente == null)
                return tipo == "Acumulacion" ? Fallo("Cliente no inscrito en Satelite Miles") : Resultado(null, "Cliente no inscrito en Satelite Miles");
            JObject transaccion = new JObject
            {
                ["Tipo"] = tipo, ["PuntoVenta"] = a["idPuntoVenta"], ["IdVenta"] = a["idVenta"], ["Documento"] = cliente["Documento"], ["Valor"] = valor,
                ["Fecha"] = Ahora()
            };
            if (tipo == "Acumulacion")
            {
                if (Lista("Transacciones").Any(t => (string)t["Tipo"] == tipo && (string)t["PuntoVenta"] == (string)a["idPuntoVenta"] && (string)t["IdVenta"] == (string)a["idVenta"]))
                    return Fallo("La venta ya fue acumulada");
                int millas = (int)Math.Floor(valor / (decimal)Datos["PesosPorMilla"]);
                cliente["Millas"] = (int)cliente["Millas"] + millas;
                transaccion["Millas"] = millas;
                Lista("Transacciones").Add(transaccion);
                return Resultado(cliente, "Transacción Exitosa");
            }
            if (tipo == "Redencion")
            {
                JToken medio = a["mediosPago"].FirstOrDefault(m => (int)m["codigoMedioPago"] == 31);
                if (new Rijndael().EncriptarIdCliente((string)cliente["Pin"]) != (string)a["tipoDocumento"]["pin"])
                    return Resultado(cliente, "Pin incorrecto");
                int millas = medio == null ? 0 : (int)medio["millasRedimidas"];
                if (medio == null || millas * (decimal)Datos["ValorMilla"] < (decimal)medio["monto"])
                    return Resultado(cliente, "Las millas no cubren el monto");
                if (millas > (int)cliente["Millas"])
                    return Resultado(cliente, "Millas insuficientes");
                cliente["Millas"] = (int)cliente["Millas"] - millas;
                transaccion["Millas"] = -millas;
                Lista("Transacciones").Add(transaccion);
                return Resultado(cliente, "Transacción Exitosa");
            }
            if (tipo == "Reclamacion")
            {
                var vouchers = a["mediosPago"].Where(m => (int)m["codigoMedioPago"] == 32).ToList();
                foreach (JToken medio in vouchers)
                {
                    string error = ErrorVoucher(Buscar("Vouchers", "Codigo", (string)medio["codigoVoucher"]), (decimal)medio["monto"]);
                    if (error != null)
                        return Resultado(cliente, error);
                }
                foreach (JToken medio in vouchers)
                    Buscar("Vouchers", "Codigo", (string)medio["codigoVoucher"])["Reclamado"] = (string)a["idPuntoVenta"] + "/" + (string)a["idVenta"];
                transaccion["Vouchers"] = new JArray(vouchers.Select(m => m["codigoVoucher"]));
                Lista("Transacciones").Add(transaccion);
                return Resultado(cliente, "Reclamar Valido.");
            }
            return Fallo("tipoTransaccion no soportado: " + tipo);
        }

        /// <summary>null si el voucher sirve por pMonto; si no, la razon.</summary>
        private static string ErrorVoucher(JObject pVoucher, decimal pMonto)
        {
            if (pVoucher == null)
                return "Voucher no existe";
            if ((string)pVoucher["Reclamado"] != "")
                return "Voucher ya reclamado";
            if (pMonto > (decimal)pVoucher["Valor"])
                return "El monto supera el valor del voucher";
            return null;
        }

        private JObject ValidarVoucher(JObject v)
        {
            JObject voucher = Buscar("Vouchers", "Codigo", (string)v["codVoucher"]);
            string error = ErrorVoucher(voucher, decimal.Parse((string)v["monto"], System.Globalization.CultureInfo.InvariantCulture));
            if (error == null)
                return new JObject
                {
                    ["result"] = new JObject { ["estado"] = "VALIDO", ["mensajePer"] = "Voucher Valido.", ["contextoRespuestaTipo"] = Contexto(), ["monto"] = (string)voucher["Valor"] }
                };
            return new JObject
            {
                ["result"] = new JObject
                {
                    ["estado"] = "INVALIDO", ["mensajePer"] = error, ["contextoRespuestaTipo"] = Contexto(),
                    ["falloTipo"] = new JObject { ["errores"] = new JObject { ["valDescError"] = error } }, ["monto"] = new JObject { ["nil"] = "true" }
                }
            };
        }
    }
}
