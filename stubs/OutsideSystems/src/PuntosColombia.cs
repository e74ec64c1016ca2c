// Stand-in del programa de fidelizacion Puntos Colombia (puerto 8090, rutas /puntoscolombia/<Operacion>),
// con el protocolo JSON que define IOTWebClient/src/PuntosColombia/PuntosColombiaService.cs.
// RenovarAccessToken emite un token (vence en SegundosToken) al ClientId/ClientSecret de datos.json;
// AcumularFidelizarVenta lo exige (Bearer), acumula al cliente un punto por cada PesosPorPunto de la venta
// mas el bono de la familia del producto, una vez por comercio y venta; los rechazos van con estado 4xx y
// { errorCode, errorMsg }.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace OutsideSystems
{
    public class PuntosColombia : Sistema
    {
        public PuntosColombia(JObject pDatos) : base(pDatos, "PuntosColombia")
        {
        }

        public override bool Atiende(string pRuta)
        {
            return pRuta.StartsWith("/puntoscolombia/");
        }

        private static Respuesta Error(int pEstado, string pCodigo, string pMensaje)
        {
            return Respuesta.Json(new JObject { ["errorCode"] = pCodigo, ["errorMsg"] = pMensaje }, pEstado);
        }

        public override Respuesta Atender(Solicitud pSolicitud)
        {
            JObject c = JObject.Parse(pSolicitud.Cuerpo);
            if (pSolicitud.Ruta == "/puntoscolombia/RenovarAccessToken")
            {
                if ((string)c["ClientId"] != (string)Datos["ClientId"] || (string)c["ClientSecret"] != (string)Datos["ClientSecret"])
                    return Error(401, "INVALID_CLIENT", "ClientId o ClientSecret invalidos");
                string token = Guid.NewGuid().ToString("N");
                Lista("Tokens").Add(new JObject { ["Token"] = token, ["Vence"] = DateTime.Now.AddSeconds((int)Datos["SegundosToken"]).ToString("s") });
                return Respuesta.Json(new JObject { ["AccessToken"] = token });
            }
            if (pSolicitud.Ruta != "/puntoscolombia/AcumularFidelizarVenta")
                return new Respuesta { Estado = 404, Cuerpo = "No existe " + pSolicitud.Ruta };
            JObject vigente = Buscar("Tokens", "Token", pSolicitud.Bearer);
            if (vigente == null || DateTime.Parse((string)vigente["Vence"]) <= DateTime.Now)
                return Error(401, "INVALID_TOKEN", "Token invalido o vencido");
            if (!Lista("Comercios").Any(x => (string)x["UaOrigen"] == (string)c["UaOrigen"] && (string)x["Lcod"] == (string)c["Lcod"]))
                return Error(403, "INVALID_STORE", "Comercio no registrado");
            JObject cliente = Lista("Clientes").OfType<JObject>().FirstOrDefault(x => (string)x["TipoIdentificacion"] == (string)c["TipoIdentificacion"]
                && (string)x["Identificacion"] == (string)c["Identificacion"]);
            if (cliente == null)
                return Error(404, "CUSTOMER_NOT_FOUND", "Cliente no inscrito en Puntos Colombia");
            if (Lista("Acumulaciones").Any(a => (string)a["UaOrigen"] == (string)c["UaOrigen"] && (string)a["IdVenta"] == (string)c["IdVenta"]))
                return Error(409, "DUPLICATED_TRANSACTION", "La venta ya fue acumulada");
            decimal dinero = (decimal)c["Dinero"];
            if (dinero <= 0m)
                return Error(400, "INVALID_AMOUNT", "Venta sin valor");
            int puntos = (int)Math.Floor(dinero / (decimal)Datos["PesosPorPunto"]);
            int bono = (int?)Datos["BonoPorFamilia"][(string)c["IdFamiliaProducto"] ?? ""] ?? 0;
            cliente["Puntos"] = (int)cliente["Puntos"] + puntos + bono;
            int aprobacion = (int)Datos["SiguienteAprobacion"];
            Datos["SiguienteAprobacion"] = aprobacion + 1;
            Lista("Acumulaciones").Add(new JObject
            {
                ["Aprobacion"] = "PC" + aprobacion, ["UaOrigen"] = c["UaOrigen"], ["IdVenta"] = c["IdVenta"], ["IdEstacion"] = c["IdEstacion"],
                ["Identificacion"] = c["Identificacion"], ["Dinero"] = dinero, ["Puntos"] = puntos, ["Bono"] = bono, ["Fecha"] = Ahora()
            });
            return Respuesta.Json(new JObject
            {
                ["mainBalance"] = new JObject { ["pointsEarned"] = puntos, ["bonusPointsEarned"] = bono, ["pointsBalance"] = cliente["Puntos"], ["pointsBurned"] = 0 },
                ["approbationNumber"] = "PC" + aprobacion
            });
        }
    }
}
