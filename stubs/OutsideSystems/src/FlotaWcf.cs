// Stand-in de MasterOnline (puerto 8091, /ServiceMasterOnline.svc) y de Autogas (puerto 8092,
// /ServiceSky.svc): servicios WCF basicHttpBinding (SOAP 1.1, espacio de nombres http://tempuri.org/)
// de credito de flotas. Cada operacion recibe y devuelve texto JSON (el de JsonService del cliente).
// Autorizar reserva en la cuenta del vehiculo el cupo de la visita (acotado por el saldo menos lo ya
// reservado); la venta se registra contra esa reserva, la liquida y descuenta de la cuenta; liberar
// devuelve la reserva. Rechazos en CodRespuesta "n|n|" (IOTWebClient.MasterOnline.CodigoRespuestaEnum).
// Autogas ademas: DescError, precio de la estacion que envia el cliente (Ppu) y ventas de contado.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace OutsideSystems
{
    public class FlotaWcf : Sistema
    {
        private readonly string _ruta;
        private readonly bool _autogas;

        private static readonly Dictionary<int, string> Mensajes = new Dictionary<int, string>
        {
            { 1, "El serial del vehiculo no existe" },
            { 2, "Vehiculo no puede tanquear en esta estacion" },
            { 4, "La cuenta del vehiculo no puede tanquear en esta estacion" },
            { 5, "La cuenta se encuentra en estado bloqueado" },
            { 8, "Vehiculo se encuentra en estado bloqueado" },
            { 10, "Kilometraje ingresado es inferior al ultimo almacenado" },
            { 18, "Vehiculo no puede tanquear el producto seleccionado" },
            { 19, "Cuenta sin cupo" }
        };

        public FlotaWcf(JObject pDatos, string pNombre, string pRuta, bool pAutogas) : base(pDatos, pNombre)
        {
            _ruta = pRuta;
            _autogas = pAutogas;
        }

        public override bool Atiende(string pRuta)
        {
            return pRuta == _ruta;
        }

        public override Respuesta Atender(Solicitud pSolicitud)
        {
            Dictionary<string, string> p;
            string operacion = Soap.Leer(pSolicitud.Cuerpo, out p);
            string resultado;
            if (operacion == "AutorizacionSuministroMO")
                resultado = Autorizar(JObject.Parse(p["trama"]));
            else if (operacion == "RegistrarVentasGasMO")
                resultado = RegistrarVenta(JObject.Parse(p["venta"]), JObject.Parse(p["credenciales"]));
            else if (operacion == "LiberarAutorizacionesMO")
                resultado = Liberar(JObject.Parse(p["trama"]));
            else if (operacion == "InsertarCambioPrecioMO" && !_autogas)
                resultado = CambiarPrecio(JObject.Parse(p["precio"]), JObject.Parse(p["credenciales"]));
            else if (operacion == "RegistrarVentasEfectivoMO" && _autogas)
                resultado = RegistrarVentaEfectivo(JObject.Parse(p["venta"]), JObject.Parse(p["credenciales"]));
            else
                return Soap.Falla("Operacion no soportada: " + operacion);
            return Soap.Responder("http://tempuri.org/", operacion, resultado);
        }

        private bool Credenciales(JObject pObjeto)
        {
            return (string)pObjeto["UsuarioBd"] == (string)Datos["UsuarioBd"] && (string)pObjeto["PasswordBd"] == (string)Datos["PasswordBd"];
        }

        /// <summary>Saldo de la cuenta menos sus reservas abiertas.</summary>
        private decimal Disponible(JObject pCuenta)
        {
            return (decimal)pCuenta["Saldo"] - Lista("Autorizaciones").Where(a => (int)a["Cuenta"] == (int)pCuenta["Id"] && (string)a["Estado"] == "RESERVADA")
                .Sum(a => (decimal)a["Valor"]);
        }

        private string Autorizar(JObject pTrama)
        {
            JObject estacion = Buscar("Estaciones", "Codigo", (string)pTrama["IdEstacion"]);
            JObject vehiculo = Buscar("Vehiculos", "Serial", (string)pTrama["Serial"]);
            string producto = (string)pTrama["Codigoproducto"];
            JObject cuenta = null;
            List<int> rechazos = new List<int>();
            decimal disponible = 0m, valor = 0m, ppu = 0m;
            if (!Credenciales(pTrama))
                return new JObject { ["CodRespuesta"] = "Usuario o clave de base de datos invalidos", ["IdReferenciaventa"] = Guid.Empty.ToString(), ["DescError"] = "Usuario o clave de base de datos invalidos" }.ToString();
            if (vehiculo == null)
                rechazos.Add(1);
            else
            {
                cuenta = Buscar("Cuentas", "Id", (int)vehiculo["Cuenta"]);
                if (estacion == null || !vehiculo["Estaciones"].Values<string>().Contains((string)estacion["Codigo"]))
                    rechazos.Add(2);
                if (cuenta == null)
                    rechazos.Add(4);
                else if ((bool)cuenta["Bloqueada"])
                    rechazos.Add(5);
                if ((bool)vehiculo["Bloqueado"])
                    rechazos.Add(8);
                if (int.Parse((string)pTrama["Kilometraje"]) < (int)vehiculo["UltimoKm"])
                    rechazos.Add(10);
                decimal ppuLocal;
                ppu = _autogas && decimal.TryParse((string)pTrama["Ppu"], NumberStyles.Number, CultureInfo.InvariantCulture, out ppuLocal) && ppuLocal > 0m
                    ? ppuLocal : Precio(estacion, producto, (int)vehiculo["Nivel"]);
                if (!vehiculo["Productos"].Values<string>().Contains(producto) || ppu <= 0m)
                    rechazos.Add(18);
                if (cuenta != null)
                {
                    disponible = Disponible(cuenta);
                    valor = Math.Min(disponible, (decimal)vehiculo["CupoVisita"]);
                    if (valor <= 0m)
                        rechazos.Add(19);
                }
            }
            if (rechazos.Count > 0)
                return new JObject
                {
                    ["CodRespuesta"] = string.Join("|", rechazos) + "|",
                    ["IdReferenciaventa"] = Guid.Empty.ToString(),
                    ["DescError"] = string.Join(", ", rechazos.Select(r => Mensajes[r]))
                }.ToString();

            string referencia = Guid.NewGuid().ToString();
            int modo = (int)vehiculo["ModoControl"];
            Lista("Autorizaciones").Add(new JObject
            {
                ["Referencia"] = referencia, ["Estacion"] = (string)estacion["Codigo"], ["Serial"] = vehiculo["Serial"], ["Cuenta"] = cuenta["Id"],
                ["Producto"] = producto, ["ModoControl"] = modo, ["Valor"] = valor, ["Ppu"] = ppu, ["Kilometraje"] = int.Parse((string)pTrama["Kilometraje"]),
                ["Estado"] = "RESERVADA", ["Fecha"] = Ahora()
            });
            List<JObject> ventas = Lista("Ventas").OfType<JObject>().Where(v => (string)v["Serial"] == (string)vehiculo["Serial"]).ToList();
            Func<int, List<JObject>> desde = dias => ventas.Where(v => DateTime.Parse((string)v["Fecha"]) >= DateTime.Today.AddDays(-dias)).ToList();
            return new JObject
            {
                ["CodRespuesta"] = "00",
                ["IdReferenciaventa"] = referencia,
                ["SaldoEstimado"] = disponible - valor,
                ["Idvehiculo"] = vehiculo["Id"],
                ["Nombre"] = cuenta["Nombre"],
                ["Placa"] = vehiculo["Placa"],
                ["ValorAutorizado"] = modo == 2 ? Math.Round(valor / ppu, 3) : valor,
                ["ValorReservado"] = valor,
                ["ModoControl"] = modo,
                ["TipoTransaccion"] = 1,
                ["Nivel"] = vehiculo["Nivel"],
                ["Ppu"] = ppu,
                ["IdPrecioEstacion"] = 0,
                ["VisitaDia"] = desde(0).Count, ["VisitaSem"] = desde(6).Count, ["VisitaMes"] = desde(30).Count,
                ["VolDia"] = desde(0).Sum(v => (decimal)v["Volumen"]), ["VolSem"] = desde(6).Sum(v => (decimal)v["Volumen"]), ["VolMes"] = desde(30).Sum(v => (decimal)v["Volumen"]),
                ["DinDia"] = desde(0).Sum(v => (decimal)v["Dinero"]), ["DinSem"] = desde(6).Sum(v => (decimal)v["Dinero"]), ["DinMes"] = desde(30).Sum(v => (decimal)v["Dinero"]),
                ["DescError"] = ""
            }.ToString();
        }

        private decimal Precio(JObject pEstacion, string pProducto, int pNivel)
        {
            JToken precio = pEstacion == null ? null : pEstacion["Precios"].FirstOrDefault(p => (string)p["Producto"] == pProducto && (int)p["Nivel"] == pNivel);
            return precio == null ? 0m : (decimal)precio["Precio"];
        }

        private string RegistrarVenta(JObject pVenta, JObject pCredenciales)
        {
            if (!Credenciales(pCredenciales))
                return "Usuario o clave de base de datos invalidos";
            JObject autorizacion = Buscar("Autorizaciones", "Referencia", (string)pVenta["ReferenciaVenta"]);
            JObject detalle = (JObject)pVenta["DetalleVentaVentaMasterOnline"];
            if (autorizacion == null)
                return "La autorizacion no existe";
            if ((string)autorizacion["Estado"] != "RESERVADA")
                return "La autorizacion ya esta " + ((string)autorizacion["Estado"]).ToLower();
            if ((string)autorizacion["Estacion"] != (string)pCredenciales["IdEstacion"])
                return "La autorizacion es de otra estacion";
            decimal dinero = (decimal)detalle["ValorTotal"];
            if (dinero > (decimal)autorizacion["Valor"])
                return "La venta supera el valor autorizado";
            JObject cuenta = Buscar("Cuentas", "Id", (int)autorizacion["Cuenta"]);
            JObject vehiculo = Buscar("Vehiculos", "Serial", (string)autorizacion["Serial"]);
            cuenta["Saldo"] = (decimal)cuenta["Saldo"] - dinero;
            vehiculo["UltimoKm"] = Math.Max((int)vehiculo["UltimoKm"], (int)(decimal)detalle["Kilometraje"]);
            autorizacion["Estado"] = "LIQUIDADA";
            autorizacion["ValorVenta"] = dinero;
            Lista("Ventas").Add(new JObject
            {
                ["Referencia"] = autorizacion["Referencia"], ["Estacion"] = autorizacion["Estacion"], ["Serial"] = autorizacion["Serial"],
                ["IdVentaEstacion"] = pVenta["IdVentaEstacion"], ["Posicion"] = pVenta["Posicion"], ["Manguera"] = pVenta["Manguera"],
                ["Producto"] = detalle["IdProducto"], ["Volumen"] = detalle["Cantidad"], ["Ppu"] = detalle["Ppu"], ["Dinero"] = dinero,
                ["Kilometraje"] = detalle["Kilometraje"], ["Fecha"] = Ahora()
            });
            return "00";
        }

        private string Liberar(JObject pTrama)
        {
            JObject autorizacion = Buscar("Autorizaciones", "Referencia", (string)pTrama["NumeroAutorizacion"]);
            bool liberada = Credenciales(pTrama) && autorizacion != null && (string)autorizacion["Estado"] == "RESERVADA"
                && (string)autorizacion["Estacion"] == (string)pTrama["IdEstacion"];
            if (liberada)
                autorizacion["Estado"] = "LIBERADA";
            return new JObject { ["CodRespuesta"] = liberada ? "00" : "01", ["IdReferenciaventa"] = (string)pTrama["NumeroAutorizacion"] }.ToString();
        }

        private string CambiarPrecio(JObject pPrecio, JObject pCredenciales)
        {
            JObject estacion = Buscar("Estaciones", "Codigo", (string)pCredenciales["IdEstacion"]);
            string producto = (string)pPrecio["CodigoProducto"]["CodigoProducto"];
            int nivel = (int)pPrecio["PrecioProducto"]["IdNivel"];
            decimal valor = (decimal)pPrecio["PrecioProducto"]["Precio"];
            if (!Credenciales(pCredenciales) || estacion == null)
                return new JObject { ["CodRespuesta"] = "02" }.ToString();
            if (valor <= 0m)
                return new JObject { ["CodRespuesta"] = "03" }.ToString();
            JObject precio = estacion["Precios"].OfType<JObject>().FirstOrDefault(p => (string)p["Producto"] == producto && (int)p["Nivel"] == nivel);
            if (precio == null)
                ((JArray)estacion["Precios"]).Add(precio = new JObject { ["Producto"] = producto, ["Nivel"] = nivel });
            precio["Precio"] = valor;
            precio["Fecha"] = Ahora();
            return new JObject { ["CodRespuesta"] = "00" }.ToString();
        }

        /// <summary>Venta de contado de Autogas: "00" registrada, "0" ya estaba registrada.</summary>
        private string RegistrarVentaEfectivo(JObject pVenta, JObject pCredenciales)
        {
            JObject detalle = (JObject)pVenta["DetalleVentaVentaMasterOnline"];
            if (!Credenciales(pCredenciales))
                return "Usuario o clave de base de datos invalidos";
            if (Buscar("Estaciones", "Codigo", (string)pCredenciales["IdEstacion"]) == null || (string)pVenta["IdEstacion"] != (string)pCredenciales["IdEstacion"])
                return "La estacion no existe";
            if ((decimal)detalle["ValorTotal"] <= 0m || (decimal)detalle["Cantidad"] <= 0m)
                return "Venta sin valor";
            if (Lista("VentasEfectivo").Any(v => (string)v["Estacion"] == (string)pVenta["IdEstacion"] && (int)v["IdVentaEstacion"] == (int)pVenta["IdVentaEstacion"]))
                return "0";
            Lista("VentasEfectivo").Add(new JObject
            {
                ["Estacion"] = pVenta["IdEstacion"], ["IdVentaEstacion"] = pVenta["IdVentaEstacion"], ["Posicion"] = pVenta["Posicion"],
                ["Manguera"] = pVenta["Manguera"], ["Producto"] = detalle["IdProducto"], ["Volumen"] = detalle["Cantidad"], ["Ppu"] = detalle["Ppu"],
                ["Dinero"] = detalle["ValorTotal"], ["FechaFin"] = pVenta["FechaFin"], ["Fecha"] = Ahora()
            });
            return "00";
        }
    }
}
