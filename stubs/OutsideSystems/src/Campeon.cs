// Stand-in del programa de fidelizacion Campeon (puerto 8096): POST /fide/ws/rest/api.php con un cuerpo
// JSON (aunque el Content-Type diga form-urlencoded) cuyo "Controller" es la operacion:
//   ClientePuntajeTarjeta: puntos disponibles de la tarjeta del cliente.
//   Venta: acumula puntos por el dinero tanqueado en la estacion VGEstacion (una vez por transaccion).
// Usuario/Contrasena son los del comercio (CLID/CLSE del modulo FIDCA de la estacion).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace OutsideSystems
{
    public class Campeon : Sistema
    {
        public Campeon(JObject pDatos) : base(pDatos, "Campeon")
        {
        }

        public override bool Atiende(string pRuta)
        {
            return pRuta == "/fide/ws/rest/api.php";
        }

        private static Respuesta Error(string pMensaje, string pNumero)
        {
            return Respuesta.Json(new JObject { ["success"] = false, ["message"] = pMensaje, ["msgnum"] = pNumero });
        }

        public override Respuesta Atender(Solicitud pSolicitud)
        {
            JObject c = JObject.Parse(pSolicitud.Cuerpo);
            JObject comercio = Lista("Comercios").OfType<JObject>().FirstOrDefault(x => (string)x["Usuario"] == (string)c["Usuario"] && (string)x["Contrasena"] == (string)c["Contrasena"]);
            if (comercio == null)
                return Error("Usuario o contrasena invalidos", "401");
            string controlador = (string)c["Controller"];
            JObject tarjeta = Buscar("Tarjetas", "Numero", (string)(controlador == "Venta" ? c["VGNumeroTarjeta"] : c["ClienteTarjeta"]));
            if (tarjeta == null)
                return Error("Tarjeta no registrada", "404");
            if (controlador == "ClientePuntajeTarjeta")
                return Respuesta.Json(new JObject
                {
                    ["success"] = true, ["message"] = "Consulta exitosa", ["msgnum"] = "200", ["puntosdisponibles"] = ((int)tarjeta["Puntos"]).ToString(),
                    ["codigobarras"] = tarjeta["CodigoBarras"], ["ClienteNombre"] = tarjeta["Nombre"], ["ClienteApellido"] = tarjeta["Apellido"]
                });
            if (controlador != "Venta")
                return Error("Controller no soportado", "400");
            if ((string)c["VGEstacion"] != (string)comercio["Numero"])
                return Error("La estacion no pertenece al comercio", "403");
            if (Lista("Ventas").Any(v => (string)v["Estacion"] == (string)c["VGEstacion"] && (string)v["Transaccion"] == (string)c["VGNumeroTransaccion"]))
                return Error("La transaccion ya fue registrada", "409");
            decimal dinero = (decimal)c["VGDineroTanqueado"];
            if (dinero <= 0m)
                return Error("Venta sin valor", "400");
            int puntos = (int)Math.Floor(dinero / (decimal)Datos["PesosPorPunto"]);
            tarjeta["Puntos"] = (int)tarjeta["Puntos"] + puntos;
            Lista("Ventas").Add(new JObject
            {
                ["Estacion"] = c["VGEstacion"], ["Transaccion"] = c["VGNumeroTransaccion"], ["Tarjeta"] = tarjeta["Numero"], ["Combustible"] = c["VGTipoCombustible"],
                ["Dinero"] = dinero, ["Volumen"] = c["VGMetrosCubicosTanqueados"], ["Puntos"] = puntos, ["Fecha"] = Ahora()
            });
            return Respuesta.Json(new JObject
            {
                ["success"] = true, ["message"] = "Venta registrada", ["msgnum"] = "200", ["puntosventa"] = puntos, ["puntosdisponibles"] = (int)tarjeta["Puntos"]
            });
        }
    }
}
