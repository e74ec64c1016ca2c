// Stand-in de Leal (puerto 8097, rutas /api/...) y de Leal Coins (puerto 8098, rutas /apiweb/api/...),
// REST JSON. Toda respuesta es { code, message, data }: code 100 = exito; los rechazos llevan otro code.
// Leal: el comercio inicia sesion (token Bearer con vencimiento), consulta sucursales, usuarios y premios,
// carga puntos por el valor de una compra, genera un OTP de redencion (se "envia al celular" del usuario:
// solo se ve en /estado) y redime un premio con ese OTP (vale una vez), y recibe el detalle de la factura.
// Leal Coins: el cajero inicia sesion; valida saldo de la billetera, genera el codigo de pago que el cliente
// confirma y paga con ese codigo (vale una vez); acumular solo lo puede un comercio emisor de Leal Coins.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace OutsideSystems
{
    /// <summary>Tokens Bearer y respuestas {code, message, data} comunes a Leal y Leal Coins.</summary>
    public abstract class SistemaLeal : Sistema
    {
        protected static readonly Random Azar = new Random();

        protected SistemaLeal(JObject pDatos, string pNombre) : base(pDatos, pNombre)
        {
        }

        protected static Respuesta Ok(string pMensaje, JToken pData)
        {
            return Respuesta.Json(new JObject { ["code"] = 100, ["message"] = pMensaje, ["data"] = pData });
        }

        protected static Respuesta Rechazo(int pCodigo, string pMensaje)
        {
            return Respuesta.Json(new JObject { ["code"] = pCodigo, ["message"] = pMensaje });
        }

        protected string EmitirToken(object pIdComercio)
        {
            string token = Guid.NewGuid().ToString("N");
            Lista("Tokens").Add(new JObject { ["Token"] = token, ["IdComercio"] = Convert.ToString(pIdComercio), ["Vence"] = DateTime.Now.AddMinutes((int)Datos["MinutosToken"]).ToString("s") });
            return token;
        }

        /// <summary>Comercio del token Bearer vigente, o null.</summary>
        protected string ComercioDelToken(Solicitud pSolicitud)
        {
            JObject token = Buscar("Tokens", "Token", pSolicitud.Bearer);
            return token != null && DateTime.Parse((string)token["Vence"]) > DateTime.Now ? (string)token["IdComercio"] : null;
        }
    }

    public class Leal : SistemaLeal
    {
        public Leal(JObject pDatos) : base(pDatos, "Leal")
        {
        }

        public override bool Atiende(string pRuta)
        {
            return pRuta.StartsWith("/api/");
        }

        public override Respuesta Atender(Solicitud pSolicitud)
        {
            string[] partes = pSolicitud.Ruta.Substring("/api/".Length).Split('/');
            string ruta = partes[0] + "/" + partes[1];
            JObject c = pSolicitud.Metodo == "POST" ? JObject.Parse(pSolicitud.Cuerpo) : new JObject();
            if (ruta == "com_usuarios/login")
            {
                JObject comercio = Lista("Comercios").OfType<JObject>().FirstOrDefault(x => (string)x["Email"] == (string)c["email"] && (string)x["Clave"] == (string)c["password"]);
                if (comercio == null)
                    return Rechazo(401, "Usuario o contrasena incorrectos");
                return Ok("Sesion iniciada", new JObject { ["token"] = EmitirToken(comercio["IdComercio"]), ["idComercio"] = comercio["IdComercio"] });
            }
            string idComercio = ComercioDelToken(pSolicitud);
            if (idComercio == null)
                return Rechazo(401, "Token invalido o vencido");
            JObject delToken = Buscar("Comercios", "IdComercio", idComercio);
            // Las rutas con comercio en la URL o en el cuerpo deben ser del comercio del token.
            string pedido = partes.Length > 2 ? partes[2] : (string)(c["idComercio"] ?? c["detalleTransaccion"]?["idComercio"]) ?? idComercio;
            if (pedido != idComercio)
                return Rechazo(403, "El token no es de este comercio");
            switch (ruta)
            {
                case "com_usuarios/me":
                    return Ok("", new JObject { ["idComercio"] = delToken["IdComercio"], ["nombre"] = delToken["Nombre"], ["email"] = delToken["Email"] });
                case "com_sucursales/sucursales_comercio":
                    return Ok("", delToken["Sucursales"]);
                case "usu_usuarios/buscar_usuario":
                    {
                        JObject usuario = Buscar("Usuarios", "Cedula", partes[3]);
                        string pais = pSolicitud.Consulta["codPais"];
                        if (usuario == null || (pais != null && pais != (string)usuario["Pais"]))
                            return Rechazo(404, "Usuario no registrado en Leal");
                        return Ok("", Usuario(usuario, idComercio));
                    }
                case "com_premios/listar_premios_comercios":
                    return Ok("", delToken["Premios"]);
                case "com_premios/consultar_premios_comercio":
                    {
                        JObject usuario = Buscar("Usuarios", "IdUsuario", partes[3]);
                        if (usuario == null)
                            return Rechazo(404, "Usuario no registrado en Leal");
                        return Ok("", new JArray(delToken["Premios"].Where(p => (int)p["Puntos"] <= Puntos(usuario, idComercio))));
                    }
                case "usu_historial_puntos/cargar_puntos":
                    return CargarPuntos(c, delToken);
                case "usu_historial_puntos/generarOTPRedencion":
                case "usu_historial_puntos/redimir_puntos":
                    return Redimir(c, delToken, ruta.EndsWith("redimir_puntos"));
                case "com_facturas/detalles_factura":
                    if (!delToken["Sucursales"].Any(s => (string)s["IdSucursal"] == (string)c["detalleTransaccion"]["idSucursal"]))
                        return Rechazo(404, "Sucursal no existe");
                    Lista("Facturas").Add(new JObject { ["IdComercio"] = idComercio, ["Detalle"] = c, ["Fecha"] = Ahora() });
                    return Ok("Factura registrada", null);
            }
            return Rechazo(404, "Ruta no existe");
        }

        private static int Puntos(JObject pUsuario, string pIdComercio)
        {
            return (int?)pUsuario["Puntos"][pIdComercio] ?? 0;
        }

        private static JObject Usuario(JObject pUsuario, string pIdComercio)
        {
            return new JObject { ["idUsuario"] = pUsuario["IdUsuario"], ["cedula"] = pUsuario["Cedula"], ["nombre"] = pUsuario["Nombre"], ["puntos"] = Puntos(pUsuario, pIdComercio) };
        }

        private Respuesta CargarPuntos(JObject c, JObject pComercio)
        {
            JObject usuario = Buscar("Usuarios", "IdUsuario", (string)c["idUsuario"]);
            string idComercio = (string)pComercio["IdComercio"];
            if (!pComercio["Sucursales"].Any(s => (string)s["IdSucursal"] == (string)c["idSucursal"]))
                return Rechazo(404, "Sucursal no existe");
            if (usuario == null)
                return Rechazo(404, "Usuario no registrado en Leal");
            int puntos = (int)Math.Floor((decimal)c["valor"] / (decimal)pComercio["PesosPorPunto"]);
            if (puntos <= 0)
                return Rechazo(400, "El valor no alcanza para cargar puntos");
            usuario["Puntos"][idComercio] = Puntos(usuario, idComercio) + puntos;
            Lista("Cargas").Add(new JObject { ["IdComercio"] = idComercio, ["IdSucursal"] = c["idSucursal"], ["IdCajero"] = c["idCajero"], ["IdUsuario"] = c["idUsuario"], ["Valor"] = c["valor"], ["Puntos"] = puntos, ["Fecha"] = Ahora() });
            return Ok("Puntos cargados", new JObject { ["puntosCargados"] = puntos, ["puntos"] = Puntos(usuario, idComercio) });
        }

        /// <summary>Genera el OTP del premio (pRedimir false) o redime el premio con el OTP (pRedimir true).</summary>
        private Respuesta Redimir(JObject c, JObject pComercio, bool pRedimir)
        {
            string idComercio = (string)pComercio["IdComercio"];
            JObject usuario = Buscar("Usuarios", "IdUsuario", (string)c["idUsuario"]);
            JToken premio = pComercio["Premios"].FirstOrDefault(p => (string)p["IdPremio"] == (string)c["idPremio"]);
            if (usuario == null || premio == null)
                return Rechazo(404, usuario == null ? "Usuario no registrado en Leal" : "Premio no existe");
            if (Puntos(usuario, idComercio) < (int)premio["Puntos"])
                return Rechazo(402, "Puntos insuficientes");
            if (!pRedimir)
            {
                Lista("Otps").Add(new JObject
                {
                    ["Otp"] = Azar.Next(100000, 1000000).ToString(), ["IdComercio"] = idComercio, ["IdUsuario"] = usuario["IdUsuario"], ["IdPremio"] = premio["IdPremio"],
                    ["Usado"] = false, ["Vence"] = DateTime.Now.AddMinutes(10).ToString("s")
                });
                return Ok("Codigo enviado al celular del usuario", null);
            }
            JObject otp = Lista("Otps").OfType<JObject>().FirstOrDefault(o => (string)o["Otp"] == (string)c["codOtp"] && (string)o["IdUsuario"] == (string)usuario["IdUsuario"]
                && (string)o["IdPremio"] == (string)premio["IdPremio"] && (string)o["IdComercio"] == idComercio && !(bool)o["Usado"] && DateTime.Parse((string)o["Vence"]) > DateTime.Now);
            if (otp == null)
                return Rechazo(401, "Codigo OTP invalido o ya usado");
            otp["Usado"] = true;
            usuario["Puntos"][idComercio] = Puntos(usuario, idComercio) - (int)premio["Puntos"];
            Lista("Redenciones").Add(new JObject { ["IdComercio"] = idComercio, ["IdUsuario"] = usuario["IdUsuario"], ["IdPremio"] = premio["IdPremio"], ["Puntos"] = premio["Puntos"], ["Fecha"] = Ahora() });
            return Ok("Premio redimido", new JObject { ["puntosRedimidos"] = premio["Puntos"], ["puntos"] = Puntos(usuario, idComercio) });
        }
    }

    public class LealCoins : SistemaLeal
    {
        public LealCoins(JObject pDatos) : base(pDatos, "LealCoins")
        {
        }

        public override bool Atiende(string pRuta)
        {
            return pRuta.StartsWith("/apiweb/api/");
        }

        public override Respuesta Atender(Solicitud pSolicitud)
        {
            string[] partes = pSolicitud.Ruta.Substring("/apiweb/api/".Length).Split('/');
            string ruta = partes[0] + "/" + partes[1];
            JObject c = pSolicitud.Metodo == "POST" ? JObject.Parse(pSolicitud.Cuerpo) : new JObject();
            if (ruta == "usuarios/login_cajero")
            {
                JObject cajero = Lista("Cajeros").OfType<JObject>().FirstOrDefault(x => (string)x["Email"] == (string)c["email"] && (string)x["Clave"] == (string)c["password"]);
                if (cajero == null)
                    return Rechazo(401, "Usuario o contrasena incorrectos");
                return Ok("Sesion iniciada", new JObject { ["token"] = EmitirToken(cajero["IdComercio"]) });
            }
            string idComercio = ComercioDelToken(pSolicitud);
            if (idComercio == null)
                return Rechazo(401, "Token invalido o vencido");
            if ((partes.Length > 3 ? partes[3] : (string)c["comercio_id"]) != idComercio)
                return Rechazo(403, "El token no es de este comercio");
            JObject billetera = Buscar("Billeteras", "Uid", partes.Length > 2 ? partes[2] : (string)c["uid"]);
            if (billetera == null)
                return Rechazo(404, "UID no registrado en Leal Coins");
            decimal valor = c["valor"] == null ? 0m : (decimal)c["valor"];
            switch (ruta)
            {
                case "usuarios/consultar_uid":
                    return Ok("", new JObject { ["uid"] = billetera["Uid"], ["tipo"] = billetera["Tipo"], ["nombre"] = billetera["Nombre"] });
                case "comercios/validar_saldo_leal_coins":
                    if ((decimal)billetera["Saldo"] < valor)
                        return Rechazo(402, "Saldo insuficiente");
                    return Ok("Saldo suficiente", new JObject { ["saldo"] = billetera["Saldo"] });
                case "comercios/generar_codigo_leal_coins":
                    if (valor <= 0m || (decimal)billetera["Saldo"] < valor)
                        return Rechazo(402, "Saldo insuficiente");
                    string codigo = Azar.Next(100000, 1000000).ToString();
                    Lista("Codigos").Add(new JObject { ["Codigo"] = codigo, ["Uid"] = billetera["Uid"], ["Valor"] = valor, ["IdComercio"] = idComercio, ["IdSucursal"] = c["sucursal_id"], ["Usado"] = false });
                    return Ok("Codigo generado", new JObject { ["codigo"] = codigo });
                case "comercios/pagar_factura_leal_coins":
                    {
                        JObject codigoPago = Lista("Codigos").OfType<JObject>().FirstOrDefault(x => (string)x["Codigo"] == (string)c["token"] && (string)x["Uid"] == (string)billetera["Uid"]
                            && (string)x["IdComercio"] == idComercio && (decimal)x["Valor"] == valor);
                        if (codigoPago == null || (bool)codigoPago["Usado"])
                            return Rechazo(409, codigoPago == null ? "Codigo de pago invalido" : "El codigo de pago ya fue usado");
                        if ((decimal)billetera["Saldo"] < valor)
                            return Rechazo(402, "Saldo insuficiente");
                        codigoPago["Usado"] = true;
                        billetera["Saldo"] = (decimal)billetera["Saldo"] - valor;
                        Lista("Pagos").Add(new JObject { ["Uid"] = billetera["Uid"], ["Valor"] = valor, ["IdComercio"] = idComercio, ["IdSucursal"] = c["sucursal_id"], ["Fecha"] = Ahora() });
                        return Ok("Factura pagada", new JObject { ["saldo"] = billetera["Saldo"] });
                    }
                case "comercios/acumular_leal_coins":
                    if (!Lista("Cajeros").Any(x => (string)x["IdComercio"] == idComercio && (bool)x["EmisorLealCoins"]))
                        return Rechazo(403, "El comercio no es emisor de Leal Coins");
                    billetera["Saldo"] = (decimal)billetera["Saldo"] + valor;
                    Lista("Pagos").Add(new JObject { ["Uid"] = billetera["Uid"], ["Valor"] = -valor, ["IdComercio"] = idComercio, ["Factura"] = c["factura"], ["Fecha"] = Ahora() });
                    return Ok("Leal Coins acumulados", new JObject { ["saldo"] = billetera["Saldo"] });
            }
            return Rechazo(404, "Ruta no existe");
        }
    }
}
