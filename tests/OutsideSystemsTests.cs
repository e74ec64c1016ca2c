/*
 * Integration tests that drive CreditoBL, VentaBL, EstacionBL and the web clients against a stub
 * server, then check both the database rows the calls wrote and what the stub recorded, as read
 * back through Estado. Each test first builds its own station with CrearEstacion. It then adds
 * whatever the operation needs, such as a module row, a terminal preset or a sale, calls the
 * operation and asserts on the results. The helpers share no mutable state. Runs stay apart
 * because every Escenario carries a random Sufijo that goes into names, keys and identification
 * numbers. Stub records are picked with First or Last, so a missing record throws instead of
 * failing an assertion.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using Encripcion;
using Entidades;
using IOTControl;
using IOTData;
using IOTWebClient.Credibanco;
using IOTWebClient.Leal;
using Newtonsoft.Json.Linq;
using Xunit;

namespace IOT.Tests
{
    /// <summary>
    /// L01, L02, L04, L05, L07-L10 y sus reglas, contra el servidor de reemplazo stubs/OutsideSystems
    /// (./run.sh lo arranca; sus datos salen de stubs/OutsideSystems/datos.json) y la base iot. Cada prueba
    /// crea su estacion (propietario 1) con isla, dispensador, posicion 1, un producto propio con sus codigos
    /// en los sistemas externos (MAOL 101, AGAS 201, SATE 301, TEXA 401), tanque, grado 1 a 15000 e islero
    /// con turno. Lo que guarda el servidor se lee en GET /estado de su puerto.
    /// </summary>
    public class OutsideSystemsTests
    {
        /// <summary>
        /// Ids and values of one test station, filled by CrearEstacion and passed to every other
        /// helper. Apertura is the shift start reused by sales, presets and authorizations.
        /// </summary>
        private class Escenario
        {
            /// <summary>
            /// IdGrado is the database key of grade 1, not its local number; NuevaVenta and
            /// Programar use local numbers 1 instead.
            /// </summary>
            public int IdEstacion, IdGrado, IdIslero;
            /// <summary>
            /// IdDispensador is a string key built from the suffix, not an auto-increment id.
            /// CodigoRedeban is RB plus the suffix and is what the L10 payment lookups use to find
            /// the station.
            /// </summary>
            public string IdDispensador, Sufijo, CodigoRedeban;
            public DateTime Apertura;
        }

        /// <summary>
        /// Product code that each external system gets for every test product. CrearEstacion
        /// inserts all four rows whatever systems the station uses, so assertions can expect them;
        /// for example, SATE sales must carry product 301.
        /// </summary>
        private static readonly Dictionary<string, int> CodigoProducto = new Dictionary<string, int> { { "MAOL", 101 }, { "AGAS", 201 }, { "SATE", 301 }, { "TEXA", 401 } };
        /// <summary>
        /// Maps a system code to its section name in the stub's /estado document for Estado. Only
        /// the four credit systems are listed, so tests for other systems pass the section name
        /// directly.
        /// </summary>
        private static readonly Dictionary<string, string> Servidor = new Dictionary<string, string> { { "MAOL", "MasterOnline" }, { "AGAS", "Autogas" }, { "SATE", "Satelite" }, { "TEXA", "Texaco" } };
        /// <summary>
        /// Module config stored as FLTEX in the tests that may reach TEXA, in the
        /// key::value;;key::value layout shared by every module string here.
        /// </summary>
        private const string ModuloTexaco = "CodigoEDS::TX-501;;Clave::tx-clave-501";

        /// <summary>
        /// Inserts the whole chain from station to open shift, returning the generated ids. The
        /// pSistema1/pCodigo1 pair fills system slot 1 and the optional pSistema2/pCodigo2 pair
        /// fills slot 2. pFamilia picks the product family of both the product and its price row.
        /// </summary>
        private static Escenario CrearEstacion(string pSistema1, int pCodigo1, string pSistema2 = null, int pCodigo2 = 0, string pFamilia = "CORR")
        {
            // Ten hex characters of a new Guid tag this run. The shift opens today at 06:00, and
            // NuevaVenta places sales one hour later.
            Escenario e = new Escenario { Sufijo = Guid.NewGuid().ToString("N").Substring(0, 10), Apertura = DateTime.Today.AddHours(6) };
            e.CodigoRedeban = "RB" + e.Sufijo;
            // PCC is set only when one of the slots is SATE, and it takes that slot's code:
            // CrearEstacion("SATE", 7002) gives PCC-7002, which L05 then searches for in the stub.
            string pcc = pSistema1 == "SATE" ? "PCC-" + pCodigo1 : pSistema2 == "SATE" ? "PCC-" + pCodigo2 : null;
            // The station belongs to owner 1, the same owner that CrearCreditoLocal uses for the
            // client, vehicle and identifier.
            e.IdEstacion = Id("INSERT INTO Estacion (NombreEstacion, Activo, IdPropietarioEDS, IdTipoSistema1, CodigoEDSSistema1, IdTipoSistema2, CodigoEDSSistema2, PCC, CodigoRedeban) "
                + "VALUES (@n, 1, 1, @s1, @c1, @s2, @c2, @pcc, @rb)", "@n", "EDS externos " + e.Sufijo, "@s1", pSistema1, "@c1", pCodigo1, "@s2", pSistema2, "@c2", pCodigo2,
                "@pcc", pcc, "@rb", e.CodigoRedeban);
            // Island, dispenser, position and grade are all local number 1, the numbers that
            // NuevaVenta and Programar refer to.
            int idIsla = Id("INSERT INTO Isla (IdEstacion, NumeroIslaLocal) VALUES (@e, 1)", "@e", e.IdEstacion);
            e.IdDispensador = "DISP-" + e.Sufijo;
            // The dispenser key is the chosen string, so this insert goes through Ejecutar and not
            // Id.
            Conexion.Ejecutar("INSERT INTO Dispensador (IdDispensador, IdEstacion, IdIsla, NumeroDispensadorLocal) VALUES (@d, @e, @i, 1)", "@d", e.IdDispensador, "@e", e.IdEstacion, "@i", idIsla);
            int idPosicion = Id("INSERT INTO Posicion (IdDispensador, NumeroPosicionLocal) VALUES (@d, 1)", "@d", e.IdDispensador);
            // The product name carries the suffix; the family defaults to CORR, and the PNCO test
            // passes EXTR.
            int idProducto = Id("INSERT INTO Producto (NombreProducto, IdFamiliaProducto) VALUES (@n, @f)", "@n", "Combustible " + e.Sufijo, "@f", pFamilia);
            // One code row per system, so the product of this station's grade has a code in each
            // of the four systems.
            foreach (KeyValuePair<string, int> codigo in CodigoProducto)
                Conexion.Ejecutar("INSERT INTO CodigoProductoSistema (IdProducto, IdTipoSistema, CodigoProductoSistema) VALUES (@p, @s, @c)", "@p", idProducto, "@s", codigo.Key, "@c", codigo.Value);
            int idTanque = Id("INSERT INTO Tanque (IdEstacion, NumeroTanqueLocal, IdProducto) VALUES (@e, 1, @p)", "@e", e.IdEstacion, "@p", idProducto);
            // Grade 1 draws from tank 1 and uses price level 1, which is the level priced just
            // below.
            e.IdGrado = Id("INSERT INTO Grado (IdPosicion, NumeroGradoLocal, IdTanque, IdNivelPrecio) VALUES (@p, 1, @t, 1)", "@p", idPosicion, "@t", idTanque);
            // 15000 at level 1 is the local price that Autorizar and NuevaVenta also assume. L06
            // overwrites it to check price sync.
            Conexion.Ejecutar("INSERT INTO PrecioProducto (IdEstacion, IdFamiliaProducto, IdNivelPrecio, Precio) VALUES (@e, @f, 1, 15000)", "@e", e.IdEstacion, "@f", pFamilia);
            e.IdIslero = Id("INSERT INTO Islero (IdEstacion, Cedula, Nombres, Apellidos) VALUES (@e, @c, 'Luis', 'Mora')", "@e", e.IdEstacion, "@c", "C" + e.Sufijo);
            // Open shift with local id 7 on island 1 for this attendant. Autorizar and Programar
            // pass the same Apertura as the shift start.
            Conexion.Ejecutar("INSERT INTO Turno (IdEstacion, IdTurnoLocal, IdIsla, IdIslero, FechaApertura) VALUES (@e, 7, @i, @is, @a)",
                "@e", e.IdEstacion, "@i", idIsla, "@is", e.IdIslero, "@a", e.Apertura);
            return e;
        }

        /// <summary>
        /// Runs the insert followed by SELECT LAST_INSERT_ID() in one command and returns the new
        /// auto-increment key. That MySQL function reports the key generated on the same
        /// connection. pParametros alternate parameter name and value.
        /// </summary>
        private static int Id(string pInsert, params object[] pParametros)
        {
            return Convert.ToInt32(Conexion.Escalar(pInsert + "; SELECT LAST_INSERT_ID();", pParametros));
        }

        /// <summary>
        /// First row of the result. An empty result makes Rows[0] throw, so a missing row fails the
        /// test with an exception.
        /// </summary>
        private static DataRow Fila(string pSql, params object[] pParametros)
        {
            return Conexion.TraerTabla(pSql, pParametros).Rows[0];
        }

        /// <summary>
        /// Enables one SKY module for the station with its config string. Tests call it before the
        /// operation under test.
        /// </summary>
        private static void Modulo(Escenario e, string pModulo, string pConfig)
        {
            Conexion.Ejecutar("INSERT INTO EstacionModuloSKY (IdEstacion, IdModuloSKY, ParametrosConfig) VALUES (@e, @m, @c)", "@e", e.IdEstacion, "@m", pModulo, "@c", pConfig);
        }

        /// <summary>Cliente de credito local (SKY) con saldo pSaldo y un identificador BANDA de clave 4321.</summary>
        private static string CrearCreditoLocal(string pSufijo, decimal pSaldo)
        {
            // Client, account with balance pSaldo, vehicle and identifier are each keyed by the id
            // of the insert before, all under owner 1.
            int idCliente = Id("INSERT INTO ClienteEDS (IdPropietarioEDS, Nombre, NIT) VALUES (1, @n, '900123')", "@n", "Flota local " + pSufijo);
            int idCuenta = Id("INSERT INTO CuentaClienteEDS (IdClienteEDS, Nombre, Saldo) VALUES (@c, 'Cuenta', @s)", "@c", idCliente, "@s", pSaldo);
            int idVehiculo = Id("INSERT INTO Vehiculo (IdPropietarioEDS, IdClienteEDS, IdCuentaClienteEDS, Placa) VALUES (1, @c, @cu, 'LOC123')", "@c", idCliente, "@cu", idCuenta);
            Conexion.Ejecutar("INSERT INTO Identificador (IdVehiculo, IdPropietarioEDS, IdTipoIdentificador, IdentificadorWeb, Clave) VALUES (@v, 1, 'BANDA', @i, '4321')",
                "@v", idVehiculo, "@i", "LOC-" + pSufijo);
            // Returns the plain identifier, which Autorizar encrypts before the call.
            return "LOC-" + pSufijo;
        }

        /// <summary>Como la terminal: identificador y clave cifrados con RijndaelSKY, tipo BANDA, precio local 15000.</summary>
        private static RespuestaAutorizacionOnLine Autorizar(Escenario e, string pIdentificador, string pClave, decimal pPrecio = 15000m)
        {
            // Identifier and password are both encrypted with RijndaelSKY. The third argument is a
            // fixed 15000, and only the later price argument follows pPrecio. The last argument is
            // an empty string.
            RijndaelSKY rijndael = new RijndaelSKY();
            return new CreditoBL().AutorizacionOnLineMultiple(e.IdEstacion, e.IdGrado, 15000, rijndael.Encriptar(pIdentificador), e.IdIslero, e.Apertura, "BANDA",
                rijndael.Encriptar(pClave), e.IdDispensador, pPrecio, "");
        }

        /// <summary>
        /// Newest authorization of the station for one system, by highest id. Tests call it right
        /// after Autorizar, so it reads the row that call wrote, rejected ones included.
        /// </summary>
        private static DataRow UltimaAutorizacion(Escenario e, string pSistema)
        {
            return Fila("SELECT * FROM AutorizacionOnLine WHERE IdEstacion = @e AND IdTipoSistema = @s ORDER BY IdAutorizacionOnLine DESC LIMIT 1", "@e", e.IdEstacion, "@s", pSistema);
        }

        /// <summary>Venta en la posicion 1, grado 1, a 15000, del turno del islero del escenario.</summary>
        private static Venta NuevaVenta(Escenario e, decimal pDinero, string pTipo, string pNumeroAutorizacion = null)
        {
            // The sale starts one hour after the shift opens and lasts three minutes.
            DateTime inicio = e.Apertura.AddHours(1);
            // Volume is money divided by the fixed 15000 price, rounded to three decimals: 45000
            // gives 3.000 and 38000 gives 2.533.
            decimal volumen = Math.Round(pDinero / 15000m, 3);
            // Totalizers start at 1000 volume and 7000000 money and grow by exactly this sale. The
            // price stays 15000 unless a test changes it afterwards, as L09 does.
            return new Venta
            {
                idEstacion = e.IdEstacion, numeroPosicionLocal = 1, numeroGradoLocal = 1, idIslero = e.IdIslero, fechaInicial = inicio, fechaFinal = inicio.AddMinutes(3),
                precio = 15000m, dinero = pDinero, volumen = volumen, volumenInicial = 1000m, volumenFinal = 1000m + volumen, dineroInicial = 7000000m,
                dineroFinal = 7000000m + pDinero, placa = "", kilometraje = 15000, numeroAutorizacionOnLine = pNumeroAutorizacion, idTipoTransaccion = pTipo
            };
        }

        /// <summary>Preset de la terminal 1 con los datos de fidelizacion; devuelve su IdProgramacionTerminal.</summary>
        private static int Programar(Escenario e, string pSistema, string pTipoIdentificacion, string pIdentificacion)
        {
            // Random preset id from 100000 to 999998, because Random.Next excludes its upper
            // bound.
            int programacion = new Random().Next(100000, 999999);
            // Cash (EFEC) preset on terminal 1, position 1 and grade 1, carrying the loyalty
            // system, ID type and ID. Tests pass this id together with terminal 1 to
            // insertarVenta, and the call must return true.
            Assert.True(new VentaBL().insertarProgramacionVenta(new ProgramacionVenta
            {
                IdEstacion = e.IdEstacion, FechaProgramacion = DateTime.Now, IdProgramacionTerminal = programacion, NumeroTerminalLocal = 1, NumeroPosicionLocal = 1,
                NumeroGradoLocal = 1, IdTipoTransaccion = "EFEC", IdIslero = e.IdIslero, FechaInicioTurno = e.Apertura, FechaInicioTurnoCerrada = e.Apertura,
                IdTipoIdentificacionFidelidad = pTipoIdentificacion, IdentificacionFidelidad = pIdentificacion, IdTipoSistemaFedelidad = pSistema
            }));
            return programacion;
        }

        /// <summary>
        /// Reads the preset row back so tests can check the flags that the sync, redemption and
        /// cancellation calls leave on it.
        /// </summary>
        private static DataRow Programacion(Escenario e, int pProgramacion)
        {
            return Fila("SELECT * FROM ProgramacionVenta WHERE IdEstacion = @e AND IdProgramacionTerminal = @p", "@e", e.IdEstacion, "@p", pProgramacion);
        }

        /// <summary>
        /// Turns the local receipt number returned by insertarVenta into the database IdVenta,
        /// which the log, stub and payment lookups are keyed by.
        /// </summary>
        private static int IdVenta(Escenario e, int pRecibo)
        {
            return Convert.ToInt32(Conexion.Escalar("SELECT IdVenta FROM Venta WHERE IdEstacion = @e AND IdVentaLocal = @r", "@e", e.IdEstacion, "@r", pRecibo));
        }

        /// <summary>
        /// Counts log rows for one operation code, system and sale. Tests expect exactly 1 after a
        /// single sync.
        /// </summary>
        private static int Logs(string pOperacion, string pSistema, int pIdVenta)
        {
            return Convert.ToInt32(Conexion.Escalar("SELECT COUNT(*) FROM LogOperacionWeb WHERE IdTipoOperacion = @o AND IdTipoSistema = @s AND IdVenta = @v",
                "@o", pOperacion, "@s", pSistema, "@v", pIdVenta));
        }

        /// <summary>Lo que guarda el sistema pSistema del servidor de reemplazo (GET /estado en su puerto, tomado de la configuracion).</summary>
        private static JObject Estado(string pSistema)
        {
            // The base address comes from the client configuration: from the generated client's
            // endpoint for the two service-reference systems, and from appSettings for the others.
            Uri url;
            if (pSistema == "MasterOnline")
                using (var cliente = new IOTWebClient.ServiceMasterOnline.ServiceMasterOnlineClient()) url = cliente.Endpoint.Address.Uri;
            else if (pSistema == "Autogas")
                using (var cliente = new IOTWebClient.ServiceAutogas.ServiceSkyClient()) url = cliente.Endpoint.Address.Uri;
            else
            {
                // Section name to appSettings key. A name not listed throws KeyNotFoundException.
                Dictionary<string, string> llaves = new Dictionary<string, string>
                {
                    { "Satelite", "UrlSateliteVenta" }, { "SateliteMiles", "UrlSateliteMilesVenta" }, { "Campeon", "UrlCampeon" }, { "Leal", "UrlLeal" },
                    { "LealCoins", "UrlLealCoins" }, { "Credibanco", "IOTWebClient.ServiceTEFCloud.TEFCloud" }, { "Texaco", "UrlTexaco" }, { "PuntosColombia", "UrlPuntosColombia" }
                };
                // An unset key gives a null address and the Uri constructor throws.
                url = new Uri(ConfigurationManager.AppSettings[llaves[pSistema]]);
            }
            // Only scheme, host and port are kept, so the request goes to /estado at the stub's
            // root whatever path is configured. The result is the section named pSistema, or null
            // if that section is absent.
            using (System.Net.WebClient web = new System.Net.WebClient())
                return (JObject)JObject.Parse(web.DownloadString(url.GetLeftPart(UriPartial.Authority) + "/estado"))[pSistema];
        }

        // ------------------------------------------------------------ L01

        [Theory]
        [InlineData("SKY", 0, "", "4321", "Identificador no registrado")]
        [InlineData("MAOL", 501, "MO-1001", "", "VehiculoSerial")]
        [InlineData("AGAS", 601, "AG-2001", "", "El serial del vehiculo no existe")]
        [InlineData("SATE", 7001, "7001002003", "1234", "Tarjeta no registrada")]
        [InlineData("TEXA", 0, "TX-9001", "", "Identificador no registrado en Texaco")]
        public void L01_AutorizacionOnLineMultiple_ApruebaYRechazaEnCadaSistema(string pSistema, int pCodigo, string pIdentificador, string pClave, string pRechazo)
        {
            // La estacion tiene credito local (SKY) en la posicion 1 y el sistema externo en la 2.
            Escenario e = pSistema == "SKY" ? CrearEstacion("SKY", 0) : CrearEstacion("SKY", 0, pSistema, pCodigo);
            // For SKY the identifier comes from a new local credit client with balance 500000, and
            // it replaces the empty InlineData value.
            if (pSistema == "SKY")
                pIdentificador = CrearCreditoLocal(e.Sufijo, 500000m);
            // Only the TEXA case needs the FLTEX module config.
            if (pSistema == "TEXA")
                Modulo(e, "FLTEX", ModuloTexaco);

            // First call with a known identifier; it must be approved with positive money, volume
            // and price, a client name and an authorization number.
            RespuestaAutorizacionOnLine r = Autorizar(e, pIdentificador, pClave);

            Assert.True(r.autorizado, r.mensajeRespuesta);
            Assert.True(r.dineroAutorizado > 0m && r.volumenAutorizado > 0m && r.ppu > 0m);
            Assert.NotEqual("", r.nombreCliente);
            Assert.NotEqual("", r.NumeroAutorizacionOnLine);
            // The stored row must match the response: state AUTO, the same money amount and the
            // same money-or-volume flag.
            DataRow fila = UltimaAutorizacion(e, pSistema);
            Assert.Equal("AUTO", fila["IdEstadoAutorizacion"]);
            Assert.Equal(r.dineroAutorizado, Convert.ToDecimal(fila["Dinero"]));
            Assert.Equal(Convert.ToBoolean(fila["EsDinero"]), r.esDinero);
            // For SATE, extra purchase-order text is attached to the approved authorization by its
            // id.
            if (pSistema == "SATE")
                Assert.True(new CreditoBL().insertarInformacionAdicionalTerpel("Orden de compra 4471", Convert.ToInt32(fila["IdAutorizacionOnLine"])));

            // A NO- identifier unique to this run, with the same password, so only the identifier
            // changes. Each system's own rejection text is checked as a substring.
            RespuestaAutorizacionOnLine rechazo = Autorizar(e, "NO-" + e.Sufijo, pClave);

            Assert.False(rechazo.autorizado);
            Assert.Contains(pRechazo, rechazo.mensajeRespuesta);
            // The rejection is stored too, and as the newest row for the system it must be RECH.
            Assert.Equal("RECH", UltimaAutorizacion(e, pSistema)["IdEstadoAutorizacion"]);
        }

        [Fact]
        public void L01_Satelite_PrecioConDecimalesEnCulturaDeComaDecimal()
        {
            // Station with SATE 7001 in slot 2, so PCC-7001 is set.
            Escenario e = CrearEstacion("SKY", 0, "SATE", 7001);
            // Price 15000.5 under es-CO, where the decimal separator is a comma. The stored Precio
            // must still keep the .5.
            RespuestaAutorizacionOnLine r = EnCulturaDeComa(() => Autorizar(e, "7001002003", "1234", 15000.5m));

            Assert.True(r.autorizado, r.mensajeRespuesta);
            Assert.Equal(15000.5m, Convert.ToDecimal(UltimaAutorizacion(e, "SATE")["Precio"]));
        }

        /// <summary>
        /// Runs pAccion with the thread culture set to es-CO and restores the previous culture in
        /// finally, even when the action throws, so later code on the thread keeps its culture.
        /// </summary>
        private static T EnCulturaDeComa<T>(Func<T> pAccion)
        {
            System.Globalization.CultureInfo cultura = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("es-CO");
            try { return pAccion(); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = cultura; }
        }

        // ------------------------------------------------------------ L02

        [Theory]
        [InlineData("MAOL", 501, "MO-1001", "")]
        [InlineData("AGAS", 601, "AG-2001", "")]
        [InlineData("SATE", 7001, "7001002003", "1234")]
        [InlineData("TEXA", 0, "TX-9001", "")]
        public void L02_SincronizarVentasCreditoOnLine_EnviaLaVentaYLaLiberacion(string pSistema, int pCodigo, string pIdentificador, string pClave)
        {
            // The external system sits in slot 2, behind local credit in slot 1.
            Escenario e = CrearEstacion("SKY", 0, pSistema, pCodigo);
            Modulo(e, "FLTEX", ModuloTexaco);
            // Two approvals in a row for the same identifier. Each id is read right after its
            // call, because UltimaAutorizacion only returns the newest.
            RespuestaAutorizacionOnLine conVenta = Autorizar(e, pIdentificador, pClave);
            int idConVenta = Convert.ToInt32(UltimaAutorizacion(e, pSistema)["IdAutorizacionOnLine"]);
            RespuestaAutorizacionOnLine sinVenta = Autorizar(e, pIdentificador, pClave);
            int idSinVenta = Convert.ToInt32(UltimaAutorizacion(e, pSistema)["IdAutorizacionOnLine"]);
            Assert.True(conVenta.autorizado && sinVenta.autorizado, conVenta.mensajeRespuesta + sinVenta.mensajeRespuesta);
            // A 45000 credit sale carrying the first authorization number. The zeros are passed
            // where other tests give the preset id and terminal 1.
            new VentaBL().insertarVenta(NuevaVenta(e, 45000m, "CRED", conVenta.NumeroAutorizacionOnLine), 0, 0);
            // La terminal reporto que la segunda autorizacion termino sin venta.
            Conexion.Ejecutar("UPDATE AutorizacionOnLine SET VentaZero = 1 WHERE IdAutorizacionOnLine = @id", "@id", idSinVenta);

            // A single sync pass in the QA environment must mark both rows Sincronizado: the one
            // with a sale and the zero-sale one.
            new CreditoBL().SincronizarVentasCreditoOnLine("QA");

            string sql = "SELECT Sincronizado, NumeroAutorizacionOnLine FROM AutorizacionOnLine WHERE IdAutorizacionOnLine = @id";
            DataRow a = Fila(sql, "@id", idConVenta), b = Fila(sql, "@id", idSinVenta);
            Assert.True((bool)a["Sincronizado"] && (bool)b["Sincronizado"]);
            JObject servidor = Estado(Servidor[pSistema]);
            // Each stub keys authorizations differently: SATE by IA, TEXA by Numero and the others
            // by Referencia. The local authorization number must match that field.
            string llave = pSistema == "SATE" ? "IA" : pSistema == "TEXA" ? "Numero" : "Referencia";
            Assert.Equal("LIQUIDADA", (string)servidor["Autorizaciones"].First(x => (string)x[llave] == a["NumeroAutorizacionOnLine"].ToString())["Estado"]);
            Assert.Equal("LIBERADA", (string)servidor["Autorizaciones"].First(x => (string)x[llave] == b["NumeroAutorizacionOnLine"].ToString())["Estado"]);
            // Sale records use the same key, except TEXA, whose sales hold it in
            // NumeroAutorizacion.
            JToken venta = servidor["Ventas"].First(x => (string)x[pSistema == "TEXA" ? "NumeroAutorizacion" : llave] == a["NumeroAutorizacionOnLine"].ToString());
            Assert.Equal(45000m, (decimal)venta["Dinero"]);
            Assert.Equal("1", (string)venta["Posicion"]);
            // Satelite recibe la manguera como grado + 1.
            Assert.Equal(pSistema == "SATE" ? "2" : "1", (string)venta["Manguera"]);
        }

        [Fact]
        public void L06_SincronizarPreciosProductoProgramadosLocal_LlevaElPrecioAMasterOnline()
        {
            // Station with MAOL code 502 in slot 1.
            Escenario e = CrearEstacion("MAOL", 502);
            // Adding a random 1 to 899 to 15000 makes the price differ between runs, so a value
            // left in the stub by an earlier run is unlikely to match.
            decimal precio = 15000m + new Random().Next(1, 900);
            // Changes every price row of the station; CrearEstacion inserts only one.
            Conexion.Ejecutar("UPDATE PrecioProducto SET Precio = @p WHERE IdEstacion = @e", "@p", precio, "@e", e.IdEstacion);

            // The sync takes no station argument; the test checks station code 502 in the stub.
            Assert.True(new EstacionBL().sincronizarPreciosProductoProgramadosLocal());

            // Product 101, the MAOL code, at price level 1.
            JToken precioServidor = Estado("MasterOnline")["Estaciones"].First(x => (int)x["Codigo"] == 502)["Precios"].First(x => (string)x["Producto"] == "101" && (int)x["Nivel"] == 1);
            Assert.Equal(precio, (decimal)precioServidor["Precio"]);
            // An approval after the sync must quote the same price as ppu.
            Assert.Equal(precio, Autorizar(e, "MO-1001", "").ppu);
        }

        // ------------------------------------------------------------ L04, L05

        [Fact]
        public void L04_SolicitaSaldo_ConsultaLaTarjetaEnSatelite()
        {
            // SATE in slot 2 with code 7001.
            Escenario e = CrearEstacion("SKY", 0, "SATE", 7001);
            RijndaelSKY rijndael = new RijndaelSKY();

            // Balance query with an encrypted card and password. An empty mensaje means success.
            RespuestaSaldoOnLine saldo = new CreditoBL().SolicitaSaldo(e.IdEstacion, rijndael.Encriptar("7001002005"), "BANDA", rijndael.Encriptar("5678"));

            Assert.Equal("", saldo.mensaje);
            Assert.Equal(2500000m, saldo.saldoDisponible);
            Assert.Equal(0m, saldo.saldoAprobacion);
            Assert.Equal("Flota Terpel Tres", saldo.nombreCliente);
            Assert.Equal("STL303", saldo.placa);
            Assert.Equal("7001002005", saldo.nroTarjeta);
            // A wrong password returns a message instead. Together with the first query, that
            // makes two SOLCR log rows for the station.
            Assert.Equal("Clave incorrecta", new CreditoBL().SolicitaSaldo(e.IdEstacion, rijndael.Encriptar("7001002005"), "BANDA", rijndael.Encriptar("0000")).mensaje);
            Assert.Equal(2, Convert.ToInt32(Conexion.Escalar("SELECT COUNT(*) FROM LogOperacionWeb WHERE IdTipoOperacion = 'SOLCR' AND IdTipoSistema = 'SATE' AND IdEstacion = @e", "@e", e.IdEstacion)));
            // A TX- card queried at this station is rejected as unregistered.
            Assert.Equal("Tarjeta no registrada", new CreditoBL().SolicitaSaldo(e.IdEstacion, rijndael.Encriptar("TX-7001"), "BANDA", rijndael.Encriptar("5678")).mensaje);
        }

        [Fact]
        public void L05_EnvioVentaFSSL_ReenviaLaVentaDeContado()
        {
            // SATE in slot 1, so PCC-7002 is set.
            Escenario e = CrearEstacion("SATE", 7002);
            // A 38000 cash sale without a preset; its receipt number goes into the request.
            int recibo = new VentaBL().insertarVenta(NuevaVenta(e, 38000m, "EFEC"), 0, 0);
            // JSON naming station code 7002 and the receipt, encrypted with EncryptAES256 before
            // the call.
            string solicitud = new DesEncryptor().EncryptAES256("{\"Recibos\":[{\"CODEDS\":7002,\"R\":" + recibo + "}]}");

            Assert.Equal("OK", new CreditoBL().EnvioVentaFSSL(solicitud));

            // Last matching record, so earlier runs with the same PCC and receipt do not decide
            // the result. The stub record carries the PCC and not the numeric code.
            JToken venta = Estado("Satelite")["VentasContado"].Last(x => (string)x["PCC"] == "PCC-7002" && (string)x["R"] == recibo.ToString());
            Assert.Equal(38000m, (decimal)venta["Dinero"]);
            // Product 301 is the SATE code, and the hose is grade + 1 as in L02.
            Assert.Equal("301", (string)venta["Producto"]);
            Assert.Equal("2", (string)venta["Manguera"]);
            // The LIKE pattern needs the PCC under IP and then the receipt as a quoted string, in
            // that order, in a log row whose response is OK.
            Assert.True(Convert.ToInt32(Conexion.Escalar("SELECT COUNT(*) FROM LogOperacionWeb WHERE IdTipoOperacion = 'VFSSL' AND Respuesta = 'OK' AND Peticion LIKE @p",
                "@p", "%\"IP\":\"PCC-7002\"%\"R\":\"" + recibo + "\"%")) > 0);
        }

        // ------------------------------------------------------------ L07

        [Fact]
        public void L07_SincronizarVentasEfectivoAutogas_SubeLaVentaDeContado()
        {
            // AGAS code 601 in slot 1, the value the stub record must report as Estacion.
            Escenario e = CrearEstacion("AGAS", 601);
            int recibo = new VentaBL().insertarVenta(NuevaVenta(e, 52000m, "EFEC"), 0, 0);
            int idVenta = IdVenta(e, recibo);

            // After the sync the sale's flag must be set, the stub must hold the receipt for
            // station 601, and exactly one EFECT log row must exist.
            new VentaBL().SincronizarVentasEfectivoAutogas("QA");

            Assert.True((bool)Conexion.Escalar("SELECT SincronizadoEfectivoAutogas FROM Venta WHERE IdVenta = @v", "@v", idVenta));
            Assert.Contains(Estado("Autogas")["VentasEfectivo"], x => (string)x["Estacion"] == "601" && (int)x["IdVentaEstacion"] == recibo);
            Assert.Equal(1, Logs("EFECT", "AGAS", idVenta));
        }

        // ------------------------------------------------------------ L08

        [Theory]
        [InlineData("SATE", "FIDTE", "UsuarioSateliteMiles::<API_USER>;;ClaveSateliteMiles::<API_PASSWORD>;;UrlSateliteMiles::-", "52123456", "ACULM")]
        [InlineData("CAMP", "FIDCA", "CLID::camp-user;;CLSE::camp-pass;;NCOM::eds-camp-1", "CAMP-5001", "ACUCA")]
        [InlineData("LEAL", "FIDLE", "UsuarioLeal::caja@eds-leal.example;;ClaveLeal::leal-clave;;IdComercio::25;;IdSucursal::3;;IdCajero::CAJ-1", "1010101010", "LEALP")]
        public void L08_SincronizarFidelizacion_AcumulaLaVenta(string pSistema, string pModulo, string pConfig, string pIdentificacion, string pOperacion)
        {
            // SATE accumulation uses a station with SATE 7001 in slot 1; the other systems use a
            // local-credit station.
            Escenario e = pSistema == "SATE" ? CrearEstacion("SATE", 7001) : CrearEstacion("SKY", 0);
            Modulo(e, pModulo, pConfig);
            // Preset with ID type CC and the loyalty ID. The sale below is tied to it through the
            // preset id and terminal 1.
            int programacion = Programar(e, pSistema, "CC", pIdentificacion);
            int recibo = new VentaBL().insertarVenta(NuevaVenta(e, 45000m, "EFEC"), programacion, 1);
            int idVenta = IdVenta(e, recibo);

            VentaBL ventaBL = new VentaBL();
            // Each system has its own sync method, all run in the QA environment.
            if (pSistema == "SATE")
                ventaBL.SincronizarFidelizacionVentas("QA");
            else if (pSistema == "CAMP")
                ventaBL.SincronizarFidelizacionVentasCampeo("QA");
            else
                ventaBL.SincronizarFidelizacionVentasLeal("QA");

            // The preset flag marks the accumulation as done.
            Assert.True((bool)Programacion(e, programacion)["SincronizadoFidelidad"]);
            // Exactly one log row under that system's operation code: ACULM, ACUCA or LEALP.
            Assert.Equal(1, Logs(pOperacion, pSistema, idVenta));
            // For the 45000 sale each system must report 45 miles or points, keyed by the receipt,
            // the IdVenta or the user as that stub records them.
            if (pSistema == "SATE")
                Assert.Contains(Estado("SateliteMiles")["Transacciones"], x => (string)x["Tipo"] == "Acumulacion" && (string)x["PuntoVenta"] == "7001"
                    && (string)x["IdVenta"] == recibo.ToString() && (int)x["Millas"] == 45);
            else if (pSistema == "CAMP")
                Assert.Contains(Estado("Campeon")["Ventas"], x => (string)x["Transaccion"] == idVenta.ToString() && (int)x["Puntos"] == 45);
            else
            {
                JObject leal = Estado("Leal");
                Assert.Contains(leal["Cargas"], x => (string)x["IdUsuario"] == "LU-1001" && (int)x["Valor"] == 45000 && (int)x["Puntos"] == 45);
                // The invoice detail carries the receipt number as the name of its first product.
                Assert.Contains(leal["Facturas"], x => (string)x["Detalle"]["productos"][0]["nombre"] == recibo.ToString());
            }
        }

        [Fact]
        public void L08_insertarVentaFidelizadaPuntosColombia_GuardaYAcumula()
        {
            // Family EXTR instead of the default CORR.
            Escenario e = CrearEstacion("SKY", 0, pFamilia: "EXTR");
            Modulo(e, "PNCOL", "NCOM::PC-NCOM-1;;LCOD::PC-LCOD-1");
            // An environment name unique to this run, T plus eight suffix characters, so the token
            // parameter row belongs to this test alone.
            string ambiente = "T" + e.Sufijo.Substring(0, 8);
            // The token parameter starts empty with an old update time.
            Conexion.Ejecutar("INSERT INTO Parametro (IdParametro, Ambiente, Parametro, Valor, FechaActualizacion) VALUES ('PCTOKEN', @a, 'Token Puntos Colombia', '', '2000-01-01')", "@a", ambiente);
            int programacion = Programar(e, "PNCO", "CC", "80123456");

            // Inserts the sale and accumulates in one call, under the given environment.
            RespuestaInsertarVenta r = new VentaBL().insertarVentaFidelizadaPuntosColombia(NuevaVenta(e, 45000m, "EFEC"), programacion, 1, ambiente);

            // The result must carry a receipt, be processed, report 45 points and have no loyalty
            // error.
            Assert.True(r.recibo > 0);
            Assert.True(r.procesado);
            Assert.Equal(45, r.puntosAcumulados);
            Assert.Equal("", r.errorFidelidad);
            DataRow p = Programacion(e, programacion);
            Assert.True((bool)p["SincronizadoFidelidad"]);
            // The preset stores 10 bonus points.
            Assert.Equal(10, Convert.ToInt32(p["BonusPointsEarned"]));
            // El token queda guardado en el ambiente de la llamada.
            Assert.NotEqual("", Fila("SELECT Valor FROM Parametro WHERE IdParametro = 'PCTOKEN' AND Ambiente = @a", "@a", ambiente)["Valor"].ToString());
            int idVenta = IdVenta(e, r.recibo);
            JToken acumulacion = Estado("PuntosColombia")["Acumulaciones"].First(x => (int)x["IdVenta"] == idVenta);
            // The stub's approval for this IdVenta must equal the approval number saved on the
            // preset.
            Assert.Equal(p["NumeroAprobacionFidelidad"].ToString(), (string)acumulacion["Aprobacion"]);
        }

        // ------------------------------------------------------------ L09

        [Fact]
        public void L09_SateliteMiles_ClienteRedencionVoucherYRegistroLocal()
        {
            Escenario e = CrearEstacion("SATE", 7001);
            IOTWebClient.Satelite.FidelidadService miles = new IOTWebClient.Satelite.FidelidadService();
            string mensaje, fecha, envio, respuesta;
            bool errorComunicacion;
            // When the client is found, validarCliente returns true and puts the client name in
            // mensaje.
            Assert.True(miles.validarCliente(7001, "CC", "52123456", "", "", "", out mensaje, out errorComunicacion));
            Assert.Equal("Marta Ruiz", mensaje);
            // An unknown document returns false with errorComunicacion false, so this is a
            // rejection and not a connection failure.
            Assert.False(miles.validarCliente(7001, "CC", "11111111", "", "", "", out mensaje, out errorComunicacion));
            Assert.False(errorComunicacion);

            // Venta pagada con millas: 30000 / 30 pesos por milla = 1000 millas.
            int programacion = Programar(e, "SATE", "CC", "52123456");
            // The price is changed to 14999.5 after NuevaVenta, so volume was still computed at
            // 15000, and the redemption sends a decimal price.
            Venta venta = NuevaVenta(e, 30000m, "EFEC");
            venta.precio = 14999.5m;
            int recibo = new VentaBL().insertarVenta(venta, programacion, 1);
            // Miles before the redemption, read from the stub so the drop can be measured.
            int millasAntes = (int)Estado("SateliteMiles")["Clientes"].First(x => (string)x["Documento"] == "52123456")["Millas"];
            // Runs under es-CO so the decimal price is formatted in a comma culture. The 30m
            // argument is the pesos-per-mile rate.
            Assert.True(EnCulturaDeComa(() => miles.RedimirVenta(7001, "301", "CC", "52123456", "", "", "", venta, "2468", 30m, out mensaje, out fecha, out envio, out respuesta)), mensaje);
            // Balance must drop by exactly 1000.
            Assert.Equal(millasAntes - 1000, (int)Estado("SateliteMiles")["Clientes"].First(x => (string)x["Documento"] == "52123456")["Millas"]);
            List<PagoVenta> pagos = new List<PagoVenta> { new PagoVenta { idFormaPago = "LIFEM", valor = 30000m, referenciaPago = "" } };
            // Records the redemption locally as a LIFEM payment of 30000 worth 1000 points. The
            // preset then shows 1000 redeemed.
            Assert.True(new VentaBL().insertarRedencionVenta(recibo, e.IdEstacion, pagos, "4", "52123456", "SATE", "", 1000));
            Assert.Equal(1000, Convert.ToInt32(Programacion(e, programacion)["PuntosRedimidosFidelidad"]));

            // Venta de 25000 pagada con un voucher de 20000 y 5000 en efectivo.
            Assert.True(miles.ValidarVoucher(7001, "VOU-L09-01", 20000m, "", "", "", out mensaje, out fecha, out envio, out respuesta), mensaje);
            // Sale of 25000 with only the voucher payment listed; the cash part is not in
            // pagosVenta.
            Venta conVoucher = NuevaVenta(e, 25000m, "EFEC");
            conVoucher.pagosVenta = new List<PagoVenta> { new PagoVenta { idFormaPago = "VOULM", valor = 20000m, referenciaPago = "VOU-L09-01" } };
            Assert.True(EnCulturaDeComa(() => miles.ReclamarVoucher(conVoucher, 7001, "301", "CC", "52123456", "", "", "", out mensaje, out fecha, out envio, out respuesta)), mensaje);
            Assert.Equal("Reclamar Valido.", mensaje);

            // Cancels the redemption of the first sale. The RedencionVenta row, reached through
            // the receipt, must be Cancelada.
            Assert.True(new VentaBL().insertarCancelacionRedencionVenta(recibo, e.IdEstacion));
            Assert.True((bool)Fila("SELECT r.Cancelada FROM RedencionVenta r JOIN Venta v ON v.IdVenta = r.IdVenta WHERE v.IdEstacion = @e AND v.IdVentaLocal = @r",
                "@e", e.IdEstacion, "@r", recibo)["Cancelada"]);
            // Also cancels that sale's accumulation, which is flagged on the preset.
            Assert.True(new VentaBL().insertarCancelacionAcumulacion(recibo, e.IdEstacion));
            Assert.True((bool)Programacion(e, programacion)["AcumulacionCancelada"]);
        }

        [Fact]
        public void L09_Campeon_ValidarCliente()
        {
            string json;
            bool errorComunicacion;
            // Station code 0 with the same credentials as the FIDCA module config.
            IOTWebClient.Campeon.ClienteCampeonResModel cliente = new IOTWebClient.Campeon.FidelidadService().validarCliente(0, "CC", "CAMP-5001", "camp-user", "camp-pass", out json, out errorComunicacion);

            Assert.True(cliente.success, cliente.message);
            Assert.Equal("Pedro", cliente.ClienteNombre);
            // Available points come back as text and must equal the first card's points in the
            // stub.
            Assert.Equal(((int)Estado("Campeon")["Tarjetas"][0]["Puntos"]).ToString(), cliente.puntosdisponibles);
            // An unknown card is a rejection with a message, not a connection error.
            cliente = new IOTWebClient.Campeon.FidelidadService().validarCliente(0, "CC", "CAMP-0000", "camp-user", "camp-pass", out json, out errorComunicacion);
            Assert.False(cliente.success);
            Assert.Equal("Tarjeta no registrada", cliente.message);
            Assert.False(errorComunicacion);
        }

        [Fact]
        public void L09_Leal_PuntosPremiosFacturaYLealCoins()
        {
            FidelizacionLealService leal = new FidelizacionLealService();
            object obj;
            Assert.True(leal.Login("caja@eds-leal.example", "leal-clave", out obj));
            // The token sits under data.token in the dynamic response and is passed to every later
            // main call.
            string token = ((dynamic)obj).data.token;
            Assert.True(leal.InfoUsuarioMe(token, out obj));
            // Commerce 25 is reused in all later calls, together with branch 3 and cashier CAJ-1.
            Assert.Equal(25, (int)((dynamic)obj).data.idComercio);
            Assert.True(leal.InfoSucursal(25, token, out obj));
            Assert.True(leal.InfoUsuarioCliente(25, "1010101010", "CO", token, out obj));
            // The client's idUsuario is used for loading points, the OTP and redemption.
            string idUsuario = ((dynamic)obj).data.idUsuario;
            Assert.True(leal.InfoUsuarioClienteSinPais(25, "1010101010", token, out obj));
            Assert.True(leal.ConsultaPremiosGeneral(25, token, out obj));
            // Loads 60000 in points for the client before prizes are queried and redeemed.
            Assert.True(leal.CargarPuntos(25, 3, "CAJ-1", idUsuario, 60000m, token, out obj));
            Assert.True(leal.ConsultaPremios(25, idUsuario, token, out obj));
            Assert.True(leal.GenerarOTPPoints(25, 3, "CAJ-1", idUsuario, 7, token, out obj));
            // El OTP llega al celular del cliente; el servidor de reemplazo lo muestra en /estado.
            string otp = (string)Estado("Leal")["Otps"].Last(x => (string)x["IdUsuario"] == idUsuario && (int)x["IdPremio"] == 7 && !(bool)x["Usado"])["Otp"];
            Assert.True(leal.RedimirPuntos(25, 3, "CAJ-1", idUsuario, 7, token, otp, out obj));
            // A second redemption with the same OTP must fail.
            Assert.False(leal.RedimirPuntos(25, 3, "CAJ-1", idUsuario, 7, token, otp, out obj));
            Entidades.Leal.DetalleFacturaLealModel factura = new Entidades.Leal.DetalleFacturaLealModel { noFactura = "F-L09", fechaCierre = DateTime.Now, subTotal = 60000 };
            Assert.True(leal.DetalleFactura(25, "F-L09", "CAJ-1", 3, factura, token, out obj));

            // The coins API has its own login and token.
            Assert.True(leal.LoginLealCoins("cajero@eds-leal.example", "coins-clave", out obj));
            string tokenCoins = ((dynamic)obj).data.token;
            // This lookup is given the main token; the other coins calls use tokenCoins.
            Assert.True(leal.BuscarUsuarioLealCoins("1010101010", "25", token, out obj));
            Assert.True(leal.ConsultarUIDLealCoins("UID-LC-77", "25", tokenCoins, out obj));
            Assert.True(leal.ValidarSaldoLealCoins("UID-LC-77", 25, 12000, tokenCoins, out obj));
            Assert.True(leal.GenerarCodigoLealCoins("UID-LC-77", 12000, 25, "3", "factura", tokenCoins, out obj));
            // The generated payment code is reused for the payment and for the local redemption
            // below.
            string codigo = ((dynamic)obj).data.codigo;
            Assert.True(leal.PagarFacturaLealCoins("UID-LC-77", 12000, "25", "3", codigo, true, tokenCoins, out obj));
            // Paying again with the same code must fail.
            Assert.False(leal.PagarFacturaLealCoins("UID-LC-77", 12000, "25", "3", codigo, true, tokenCoins, out obj));

            Escenario e = CrearEstacion("SKY", 0);
            int recibo = new VentaBL().insertarVenta(NuevaVenta(e, 12000m, "EFEC"), 0, 0);
            List<PagoVenta> pagos = new List<PagoVenta> { new PagoVenta { idFormaPago = "LEAL", valor = 12000m, referenciaPago = codigo } };
            // Local redemption with the code as reference; the RedencionVenta row for LEAL must
            // store it in Referencia.
            Assert.True(new VentaBL().insertarRedencionVentaLeal(recibo, e.IdEstacion, pagos, "LEAL", codigo));
            Assert.Equal(codigo, Fila("SELECT Referencia FROM RedencionVenta WHERE IdVenta = @v AND IdTipoSistema = 'LEAL'", "@v", IdVenta(e, recibo))["Referencia"]);
        }

        // ------------------------------------------------------------ L10

        [Fact]
        public void L10_DatafonosRedebanYCredibanco()
        {
            Escenario e = CrearEstacion("SKY", 0);
            VentaBL ventaBL = new VentaBL();
            // Dispenser reference for the payment lookups: the station's CodigoRedeban followed by
            // ,1.
            string dispensador = e.CodigoRedeban + ",1";

            // Redeban: pago aprobado y luego anulado desde la web.
            int idVenta = IdVenta(e, ventaBL.insertarVenta(NuevaVenta(e, 60000m, "EFEC"), 0, 0));
            // A type 0 lookup must return exactly this comma list for the 60000 sale, including
            // its IdVenta and the PEND state.
            Assert.Equal("00,60000," + idVenta + ",4,15000,PEND,EFEC", ventaBL.traerVentaPendienteOperacionRedeban(0, dispensador));
            // Reports the payment as a comma list that starts with 0 and the IdVenta; the result
            // must parse to a positive number.
            Assert.True(int.Parse(ventaBL.insertarPagoRedeban(dispensador, "0," + idVenta + ",60000,00,123456,7788,VISA,4242")) > 0);
            Assert.True(ventaBL.AnularPagoRedBancaria(idVenta));
            // After AnularPagoRedBancaria, a type 1 lookup returns a different list that ends with
            // the attendant id.
            Assert.Equal("01,7788," + idVenta + ",1111," + e.IdIslero, ventaBL.traerVentaPendienteOperacionRedeban(1, dispensador));

            // Credibanco: la caja manda la compra a TEF Cloud, el datafono la cobra y la caja guarda su respuesta.
            Conexion.Ejecutar("INSERT INTO UsuarioCredibanco (IdEstacion, Usuario, Clave, CodigoUnico) VALUES (@e, 'tef-eds', 'tef-clave', '1000123')", "@e", e.IdEstacion);
            idVenta = IdVenta(e, ventaBL.insertarVenta(NuevaVenta(e, 75000m, "EFEC"), 0, 0));
            // Field 2 of the pending sale is the IdVenta, and field 1 is sent with it in the
            // purchase.
            string[] pendiente = ventaBL.traerVentaPendientePagoCredibanco(0, dispensador).Split(',');
            Assert.Equal(idVenta.ToString(), pendiente[2]);
            UsuarioCredibanco usuario = new EstacionBL().traerUsuariosCredibanco(e.IdEstacion)[0];
            CredibancoService tef = new CredibancoService();
            string token = tef.solicitarToken(usuario.CodigoUnico, usuario.Usuario, usuario.Clave);
            // Transaction id unique to this run.
            string transaccion = "TX-" + e.Sufijo;
            // Purchase data is field 2, a comma and field 1, with N as the last argument.
            Assert.Equal("OK", tef.datosCompra(usuario.CodigoUnico, transaccion, pendiente[2] + "," + pendiente[1], token, "N"));
            // Field 2 of the response must be 00.
            string[] resultado = tef.respuesta(usuario.CodigoUnico, transaccion, token).Split(',');
            Assert.Equal("00", resultado[2]);
            // The response is stored by rejoining its fields with commas. The payment row is then
            // Aprobado and the sale state APRO.
            Assert.True(int.Parse(ventaBL.insertarPagoCredibanco(dispensador, string.Join(",", resultado))) > 0);
            Assert.True((bool)Fila("SELECT Aprobado FROM PagoRedBancaria WHERE IdVenta = @v AND IdRedBancaria = 'CREDB'", "@v", idVenta)["Aprobado"]);
            Assert.Equal("APRO", Fila("SELECT IdEstadoTransaccionPago FROM Venta WHERE IdVenta = @v", "@v", idVenta)[0]);
            // The void uses response field 4, and the next response reads ANULADA followed by that
            // field.
            Assert.Equal("OK", tef.datosAnulacion(usuario.CodigoUnico, transaccion, "", token, resultado[4]));
            Assert.Equal("ANULADA," + resultado[4], tef.respuesta(usuario.CodigoUnico, transaccion, token));
            // After the transaction is deleted, asking for its response returns text starting with
            // ERROR.
            Assert.Equal("OK", tef.borrarTransaccion(usuario.CodigoUnico, transaccion, token));
            Assert.StartsWith("ERROR", tef.respuesta(usuario.CodigoUnico, transaccion, token));
        }

        // ------------------------------------------------------------ reglas

        [Theory]
        [InlineData("TEXA", 0, "TX-9001")]
        [InlineData("MAOL", 501, "MO-1001")]
        public void Regla_UnaVentaMayorQueLoAutorizadoNoSeLiquida(string pSistema, int pCodigo, string pIdentificador)
        {
            // The external system sits in slot 2 and is tried with the TEXA and MAOL identifiers.
            Escenario e = CrearEstacion("SKY", 0, pSistema, pCodigo);
            Modulo(e, "FLTEX", ModuloTexaco);
            RespuestaAutorizacionOnLine r = Autorizar(e, pIdentificador, "");
            Assert.True(r.autorizado, r.mensajeRespuesta);
            int idAutorizacion = Convert.ToInt32(UltimaAutorizacion(e, pSistema)["IdAutorizacionOnLine"]);
            // The credit sale is 1000 above the approved money amount.
            int idVenta = IdVenta(e, new VentaBL().insertarVenta(NuevaVenta(e, r.dineroAutorizado + 1000m, "CRED", r.NumeroAutorizacionOnLine), 0, 0));

            // The sync must leave the authorization unsynced and the stub must keep it RESERVADA;
            // for TEXA the VENTA log explains why.
            new CreditoBL().SincronizarVentasCreditoOnLine("QA");

            DataRow fila = Fila("SELECT Sincronizado, NumeroAutorizacionOnLine FROM AutorizacionOnLine WHERE IdAutorizacionOnLine = @id", "@id", idAutorizacion);
            string llave = pSistema == "TEXA" ? "Numero" : "Referencia";
            Func<string> estado = () => (string)Estado(Servidor[pSistema])["Autorizaciones"].First(x => (string)x[llave] == fila["NumeroAutorizacionOnLine"].ToString())["Estado"];
            Assert.False((bool)fila["Sincronizado"]);
            Assert.Equal("RESERVADA", estado());
            if (pSistema == "TEXA")
                Assert.Contains("supera el valor autorizado", Fila("SELECT Respuesta FROM LogOperacionWeb WHERE IdTipoOperacion = 'VENTA' AND IdVenta = @v", "@v", idVenta)[0].ToString());
            // Queda pendiente: el cupo se libera y deja de reintentarse.
            Conexion.Ejecutar("UPDATE AutorizacionOnLine SET VentaZero = 1 WHERE IdAutorizacionOnLine = @id", "@id", idAutorizacion);
            new CreditoBL().SincronizarVentasCreditoOnLine("QA");
            // A second sync after the zero-sale mark must release it in the stub.
            Assert.Equal("LIBERADA", estado());
        }

        [Fact]
        public void Regla_UnTokenErradoSeRechaza()
        {
            object obj;
            // An unissued token is refused with code 401 in the response object.
            Assert.False(new FidelizacionLealService().InfoUsuarioMe("token-que-nadie-emitio", out obj));
            Assert.Equal(401, (int)((dynamic)obj).code);
            string codigo, mensaje, url, respuesta;
            // The call itself returns true; the rejection shows up in codigo as INVALID_TOKEN.
            Assert.True(new IOTWebClient.PuntosColombia.PuntosColombiaService().AcumularFidelizarVenta("PC-NCOM-1", "PC-LCOD-1", "CORR", "2", "80123456", "token-que-nadie-emitio",
                new Venta { idVenta = -1, dinero = 1000m }, "", out codigo, out mensaje, out url, out respuesta));
            Assert.Equal("INVALID_TOKEN", codigo);
        }

        [Fact]
        public void Regla_UnaAcumulacionRechazadaPorCampeonNoQuedaSincronizada()
        {
            Escenario e = CrearEstacion("SKY", 0);
            Modulo(e, "FIDCA", "CLID::camp-user;;CLSE::camp-pass;;NCOM::eds-camp-1");
            // A CAMP- identifier unique to this run, so it is not one of the cards the
            // accumulation accepts.
            int programacion = Programar(e, "CAMP", "CC", "CAMP-" + e.Sufijo);
            int idVenta = IdVenta(e, new VentaBL().insertarVenta(NuevaVenta(e, 20000m, "EFEC"), programacion, 1));

            new VentaBL().SincronizarFidelizacionVentasCampeo("QA");

            // The preset stays unsynced, and the ACUCA log holds the card rejection.
            Assert.False((bool)Programacion(e, programacion)["SincronizadoFidelidad"]);
            Assert.Contains("Tarjeta no registrada", Fila("SELECT Respuesta FROM LogOperacionWeb WHERE IdTipoOperacion = 'ACUCA' AND IdVenta = @v", "@v", idVenta)[0].ToString());
            // Deja de reintentarse.
            Conexion.Ejecutar("UPDATE ProgramacionVenta SET AcumulacionCancelada = 1 WHERE IdEstacion = @e", "@e", e.IdEstacion);
        }
    }
}
