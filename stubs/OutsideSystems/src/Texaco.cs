// Stand-in del credito de flotas Texaco (puerto 8090, rutas /texaco/<Operacion>), con el protocolo JSON que
// define IOTWebClient/src/Texaco/TexacoService.cs. La estacion se identifica con Usuario (CodigoEDS) y
// Cuenta (Clave) del modulo FLTEX. AutorizacionTexaco reserva el cupo del vehiculo (saldo menos lo reservado,
// acotado por el cupo de la visita) al precio Texaco de la estacion; RegistrarVentaCombustible liquida la
// reserva y descuenta la venta; LiberarCupo devuelve la reserva.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace OutsideSystems
{
    public class Texaco : Sistema
    {
        public Texaco(JObject pDatos) : base(pDatos, "Texaco")
        {
        }

        public override bool Atiende(string pRuta)
        {
            return pRuta.StartsWith("/texaco/");
        }

        public override Respuesta Atender(Solicitud pSolicitud)
        {
            JObject c = JObject.Parse(pSolicitud.Cuerpo);
            JObject estacion = Lista("Estaciones").OfType<JObject>().FirstOrDefault(e => (string)e["Usuario"] == (string)c["Usuario"] && (string)e["Cuenta"] == (string)c["Cuenta"]);
            switch (pSolicitud.Ruta)
            {
                case "/texaco/AutorizacionTexaco":
                    return Respuesta.Json(Autorizar(c, estacion));
                case "/texaco/RegistrarVentaCombustible":
                case "/texaco/LiberarCupo":
                    return Respuesta.Json(Operar(c, estacion, pSolicitud.Ruta == "/texaco/LiberarCupo"));
            }
            return new Respuesta { Estado = 404, Cuerpo = "No existe " + pSolicitud.Ruta };
        }

        private static JObject Rechazo(string pMensaje)
        {
            return new JObject { ["NumeroAutorizacionTexaco"] = 0, ["Mensaje"] = pMensaje, ["NombreCliente"] = "", ["Placa"] = "", ["PPUTexaco"] = 0, ["ValorAutorizacion"] = 0 };
        }

        private JObject Autorizar(JObject c, JObject pEstacion)
        {
            JObject vehiculo = Lista("Vehiculos").OfType<JObject>().FirstOrDefault(v => (string)v["Identificador"] == (string)c["IdentificadorWeb"]
                && (string)v["TipoIdentificador"] == (string)c["TipoIdentificador"]);
            string producto = (string)c["CodigoProducto"];
            if (pEstacion == null)
                return Rechazo("Estacion no autorizada en Texaco");
            if (vehiculo == null)
                return Rechazo("Identificador no registrado en Texaco");
            if ((bool)vehiculo["Bloqueado"])
                return Rechazo("Vehiculo bloqueado");
            if (!string.IsNullOrEmpty((string)c["Placa"]) && (string)c["Placa"] != (string)vehiculo["Placa"])
                return Rechazo("La placa no corresponde al identificador");
            if (!vehiculo["Productos"].Values<string>().Contains(producto) || pEstacion["Precios"][producto] == null)
                return Rechazo("Producto no permitido");
            if ((int)c["Kilometraje"] < (int)vehiculo["UltimoKm"])
                return Rechazo("Kilometraje inferior al ultimo registrado");
            decimal reservado = Lista("Autorizaciones").Where(a => (string)a["Identificador"] == (string)vehiculo["Identificador"] && (string)a["Estado"] == "RESERVADA")
                .Sum(a => (decimal)a["Valor"]);
            decimal valor = Math.Min((decimal)vehiculo["Saldo"] - reservado, (decimal)vehiculo["CupoVisita"]);
            if (valor <= 0m)
                return Rechazo("Cupo insuficiente");
            int numero = (int)Datos["SiguienteAutorizacion"];
            Datos["SiguienteAutorizacion"] = numero + 1;
            Lista("Autorizaciones").Add(new JObject
            {
                ["Numero"] = numero, ["Estacion"] = pEstacion["Usuario"], ["Identificador"] = vehiculo["Identificador"], ["Producto"] = producto,
                ["Kilometraje"] = c["Kilometraje"], ["Valor"] = valor, ["Estado"] = "RESERVADA", ["Fecha"] = Ahora()
            });
            return new JObject
            {
                ["NumeroAutorizacionTexaco"] = numero, ["Mensaje"] = "Autorizado", ["NombreCliente"] = vehiculo["Cliente"], ["Placa"] = vehiculo["Placa"],
                ["PPUTexaco"] = pEstacion["Precios"][producto], ["ValorAutorizacion"] = valor
            };
        }

        /// <summary>RegistrarVentaCombustible (liquida la reserva) o LiberarCupo (pLiberar).</summary>
        private JObject Operar(JObject c, JObject pEstacion, bool pLiberar)
        {
            JObject autorizacion = Buscar("Autorizaciones", "Numero", (string)c["NumeroAutorizacion"]);
            string error = null;
            if (pEstacion == null)
                error = "Estacion no autorizada en Texaco";
            else if (autorizacion == null || (string)autorizacion["Estacion"] != (string)pEstacion["Usuario"])
                error = "La autorizacion no existe";
            else if ((string)autorizacion["Estado"] != "RESERVADA")
                error = "La autorizacion ya esta " + ((string)autorizacion["Estado"]).ToLower();
            else if (!pLiberar && (decimal)c["Dinero"] > (decimal)autorizacion["Valor"])
                error = "La venta supera el valor autorizado";
            if (error != null)
                return new JObject { ["Exitoso"] = false, ["Mensaje"] = error };
            if (pLiberar)
            {
                autorizacion["Estado"] = "LIBERADA";
                return new JObject { ["Exitoso"] = true, ["Mensaje"] = "Cupo liberado" };
            }
            JObject vehiculo = Buscar("Vehiculos", "Identificador", (string)autorizacion["Identificador"]);
            vehiculo["Saldo"] = (decimal)vehiculo["Saldo"] - (decimal)c["Dinero"];
            vehiculo["UltimoKm"] = Math.Max((int)vehiculo["UltimoKm"], (int)c["Kilometraje"]);
            autorizacion["Estado"] = "LIQUIDADA";
            Lista("Ventas").Add(new JObject
            {
                ["NumeroAutorizacion"] = autorizacion["Numero"], ["Estacion"] = pEstacion["Usuario"], ["IdVentaLocal"] = c["IdVentaLocal"], ["Posicion"] = c["Posicion"],
                ["Manguera"] = c["Manguera"], ["Volumen"] = c["Volumen"], ["Dinero"] = c["Dinero"], ["Precio"] = c["Precio"], ["Turno"] = c["Turno"],
                ["CedulaIslero"] = c["CedulaIslero"], ["Fecha"] = Ahora()
            });
            return new JObject { ["Exitoso"] = true, ["Mensaje"] = "Venta registrada" };
        }
    }
}
