/*
 * Runs the web application's attendant, administrator, dashboard and support flows end to end,
 * plus a few business-layer rules called directly. Each test builds its own data with CrearEquipo,
 * drives the .aspx pages through a WebClient that keeps session and page state between calls, and
 * then checks both the HTML and the database rows through Conexion. The preset test also listens
 * on the MQTT broker, so it checks the message a dispenser card would receive. No test depends on
 * another: the random suffix keeps their rows apart, although all of them share station 1.
 */
using System;
using Entidades;
using IOTControl;
using IOTData;
using MqttCliente;
using Xunit;

namespace IOT.Tests
{
    /// <summary>
    /// W32 dashboards and station status, W39 attendant area and W40 support pages against the served app.
    /// Each test adds its own island, dispenser, position, tank, grade and attendant to station 1.
    /// </summary>
    public class WebIsleroTests
    {
        /// <summary>
        /// ASP.NET WebForms names the posted controls inside the content placeholder with this
        /// prefix, so each form field is written as P plus the control id.
        /// </summary>
        private const string P = "ctl00$ContentPlaceHolder1$";

        /// <summary>
        /// Holds the generated ids and local numbers that the tests need later, both for posting
        /// forms and for querying rows.
        /// </summary>
        private class Equipo
        {
            /// <summary>
            /// Ids come from the database. IslaLocal and PosicionLocal share the random number n,
            /// so one value identifies both on the pages and in the MQTT preset.
            /// </summary>
            public int IdIsla, IslaLocal, IdPosicion, PosicionLocal, IdGrado, IdTanque, IdIslero;
            public string Sufijo, IdDispensador, Cedula, Islero;
        }

        /// <summary>
        /// Island, dispenser, position with grade 1 on a Gasolina Corriente tank, and an attendant (clave "Clave-1"),
        /// all numbered with one random number far above what other tests use.
        /// </summary>
        private static Equipo CrearEquipo(bool esAdmin = false)
        {
            // Eight uppercase hex characters from a new GUID. They make the dispenser id, surname
            // and cedula unique per call.
            Equipo e = new Equipo { Sufijo = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper() };
            // The result falls between 100000 and 899999. This keeps the local numbers of one test
            // apart from the smaller numbers used elsewhere.
            int n = 100000 + Math.Abs(e.Sufijo.GetHashCode()) % 800000;
            e.IslaLocal = e.PosicionLocal = n;
            // The rows are inserted in dependency order. The dispenser needs the island id, the
            // position needs the dispenser, and the grade needs both the position and the tank.
            // LAST_INSERT_ID returns each generated key.
            e.IdIsla = Convert.ToInt32(Conexion.Escalar("INSERT INTO Isla (IdEstacion, NumeroIslaLocal) VALUES (1, @n); SELECT LAST_INSERT_ID();", "@n", n));
            e.IdDispensador = "I-" + e.Sufijo;
            // The dispenser key is text chosen by the test ("I-" plus the suffix), so no generated
            // id is read back.
            Conexion.Ejecutar("INSERT INTO Dispensador (IdDispensador, IdEstacion, IdIsla, NumeroDispensadorLocal) VALUES (@d, 1, @isla, @n)",
                "@d", e.IdDispensador, "@isla", e.IdIsla, "@n", n);
            e.IdPosicion = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Posicion (IdDispensador, NumeroPosicionLocal) VALUES (@d, @n); SELECT LAST_INSERT_ID();", "@d", e.IdDispensador, "@n", n));
            e.IdTanque = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Tanque (IdEstacion, NumeroTanqueLocal, IdProducto, VolumenTanque, AlturaTanque) VALUES (1, @n, 1, 10000, 200); SELECT LAST_INSERT_ID();", "@n", n));
            e.IdGrado = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Grado (IdPosicion, NumeroGradoLocal, IdTanque, IdNivelPrecio) VALUES (@p, 1, @t, 1); SELECT LAST_INSERT_ID();", "@p", e.IdPosicion, "@t", e.IdTanque));
            // For example, with n = 123456 and suffix A1B2C3D4 the cedula is "9123456A1B".
            e.Cedula = "9" + n + e.Sufijo.Substring(0, 3);
            e.IdIslero = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Islero (IdEstacion, Cedula, Nombres, Apellidos, Clave, EsAdmin) VALUES (1, @cedula, 'Lucia', @apellido, 'Clave-1', @admin); SELECT LAST_INSERT_ID();",
                "@cedula", e.Cedula, "@apellido", "Mora" + e.Sufijo, "@admin", esAdmin));
            // This matches the Nombres and Apellidos inserted above, joined by a space. The tests
            // search the pages for this exact text.
            e.Islero = "Lucia Mora" + e.Sufijo;
            return e;
        }

        /// <summary>
        /// Starts from Default.aspx so that the link to the attendant login must be present. It
        /// then posts the cedula and clave through the login link button. Passing a different clave
        /// exercises the rejection path.
        /// </summary>
        private static string IngresarIslero(WebClient c, Equipo e, string clave = "Clave-1")
        {
            c.Get("Default.aspx");
            Assert.Contains("IngresoIslero.aspx", c.Html);
            c.Get("IngresoIslero.aspx");
            return c.PostBack(P + "LinkButtonIngresar", P + "TextBoxCedula", e.Cedula, P + "TextBoxClave", clave);
        }

        [Fact]
        public void IsleroAbreTurnoProgramaVentaYCierraTurno()
        {
            Equipo e = CrearEquipo();
            using (WebClient c = new WebClient())
            {
                IngresarIslero(c, e);
                // A non-admin attendant who logs in successfully lands on the island list.
                Assert.EndsWith("/Islas.aspx", c.Url.AbsolutePath);
                Assert.True(c.Contiene(e.Islero));
                Assert.True(c.Contiene("Isla " + e.IslaLocal));

                // Opens the shift on this test's island by posting the button together with the
                // selected island id.
                c.Post(P + "ButtonAbrirTurno", "Abrir turno", P + "RadioButtonListIslas", e.IdIsla.ToString());
                // The shift id is read now so the closing at the end can be checked against this
                // exact row.
                int idTurno = Convert.ToInt32(Conexion.Escalar("SELECT IdTurno FROM Turno WHERE IdIslero = @i AND IdIsla = @isla AND FechaCierre IS NULL",
                    "@i", e.IdIslero, "@isla", e.IdIsla));
                // The trailing "<" ties the match to the end of the item's text, so another island
                // whose number only starts with the same digits does not count.
                Assert.False(c.Contiene("Isla " + e.IslaLocal + "<"), "the island leaves the list once its shift is open");

                c.Get("MenuTurno.aspx");
                c.Post(P + "ButtonVentaEfectivo", "Venta efectivo", P + "RadioButtonListDispensadores", e.IdDispensador);
                Assert.EndsWith("/MenuDispensador.aspx", c.Url.AbsolutePath);
                // Posting back the first radio item with this position's id loads its grades.
                // After that the page shows the product name.
                c.PostBack(P + "RadioButtonListPosicion$0", P + "RadioButtonListPosicion", e.IdPosicion.ToString());
                Assert.True(c.Contiene("Gasolina Corriente"));
                c.Post(P + "ButtonDinero", "Dinero", P + "RadioButtonListFamiliaProducto", e.IdGrado.ToString());
                Assert.EndsWith("/MenuCantidadPreset.aspx", c.Url.AbsolutePath);
                using (ClienteMqtt tarjeta = new ClienteMqtt())
                {
                    // La tarjeta del dispensador recibe el preset por el broker de la estacion 1.
                    tarjeta.Conectar("tcp://127.0.0.1:1883", "prueba-" + e.Sufijo);
                    // Subscribing before the preset is posted matters, because the broker does not
                    // deliver an ordinary published message to a client that subscribes later.
                    tarjeta.Suscribir("sky/1/" + e.IdDispensador + "/Preset");
                    c.Post(P + "ButtonEnviarPreset", "Enviar preset", P + "RadioButtonListValor", "20000");
                    // With PosicionLocal 123456 the expected payload is
                    // "Posicion:123456;Grado:1;Tipo:D;Valor:20000". If nothing arrives, "?[1]"
                    // yields null, so the assertion fails instead of throwing.
                    Assert.Equal("Posicion:" + e.PosicionLocal + ";Grado:1;Tipo:D;Valor:20000", tarjeta.Esperar(3000)?[1]);
                }
                Assert.EndsWith("/InfoPreset.aspx", c.Url.AbsolutePath);
                Assert.True(c.Contiene("20000"));
                // The cash-sale path must store exactly one programming row with type D and
                // transaction EFEC.
                Assert.Equal(1, Convert.ToInt32(Conexion.Escalar(
                    "SELECT COUNT(*) FROM ProgramacionVenta WHERE IdIslero = @i AND IdPosicion = @p AND IdGrado = @g AND NumeroGradoLocal = 1 "
                    + "AND IdDispensador = @d AND IdTipoProgramacion = 'D' AND ValorProgramado = 20000 AND IdTipoTransaccion = 'EFEC'",
                    "@i", e.IdIslero, "@p", e.IdPosicion, "@g", e.IdGrado, "@d", e.IdDispensador)));

                c.Get("Islas.aspx");
                // This fires the CerrarTurno command on row 0 of the open-shift grid. Row 0 is the
                // only open shift this attendant has.
                c.PostBack(P + "GridViewTurnosAbiertos", "__EVENTARGUMENT", "CerrarTurno$0");
                Assert.True(c.Contiene("No tiene turnos abiertos."));
                Assert.Equal(1, Convert.ToInt32(Conexion.Escalar("SELECT COUNT(*) FROM Turno WHERE IdTurno = @t AND FechaCierre IS NOT NULL", "@t", idTurno)));
            }
        }

        [Fact]
        public void W09_IsleroAdministradorMontaUnaIslaYUnTanque()
        {
            // An admin attendant is sent to DefaultAdmin.aspx instead of Islas.aspx.
            Equipo e = CrearEquipo(true);
            using (WebClient c = new WebClient())
            {
                // Sin islero en la sesion la pagina no abre.
                c.Get("AdminEstacion.aspx");
                Assert.EndsWith("/Default.aspx", c.Url.AbsolutePath);
                // A lower-cased clave is rejected, so the password check is case-sensitive.
                IngresarIslero(c, e, "clave-1");
                Assert.True(c.Contiene("Cédula y/o clave incorrectos."));
                IngresarIslero(c, e);
                Assert.EndsWith("/DefaultAdmin.aspx", c.Url.AbsolutePath);
                c.Get("AdminEstacion.aspx");
                Assert.EndsWith("/AdminEstacion.aspx", c.Url.AbsolutePath);
                Assert.True(c.Contiene("EDS Principal"));

                // Uses one above the island number from CrearEquipo, so the new island and tank do
                // not clash with the rows already made for this test.
                int numero = e.IslaLocal + 1;
                c.Post(P + "ButtonAgregarIsla", "Agregar", P + "TextBoxNumeroIslaLocal", numero.ToString());
                c.Post(P + "ButtonAgregarTanque", "Agregar", P + "TextBoxNumeroTanque", numero.ToString(), P + "TextBoxVolumenTanque", "12000",
                    P + "TextBoxAlturaTanque", "250", P + "DropDownListProductoTanque", "2");
                Assert.Equal(1, Convert.ToInt32(Conexion.Escalar("SELECT COUNT(*) FROM Isla WHERE IdEstacion = 1 AND NumeroIslaLocal = @n AND Activo = 1", "@n", numero)));
                Assert.Equal(1, Convert.ToInt32(Conexion.Escalar(
                    "SELECT COUNT(*) FROM Tanque WHERE IdEstacion = 1 AND NumeroTanqueLocal = @n AND IdProducto = 2 AND VolumenTanque = 12000 AND AlturaTanque = 250 AND Activo = 1",
                    "@n", numero)));
            }
        }

        [Fact]
        public void AdministradorAutorizaVentaEnUnaPosicion()
        {
            Equipo e = CrearEquipo();
            using (WebClient c = new WebClient())
            {
                // Logs in through the client's own Ingresar rather than the attendant form.
                c.Ingresar();
                c.Get("MenuVentas.aspx");
                Assert.Contains("AutorizarVenta.aspx", c.Html);
                c.Get("AutorizarVenta.aspx");
                c.PostBack(P + "RadioButtonListPosicion$0", P + "RadioButtonListPosicion", e.IdPosicion.ToString());
                // The second item of the preset-type list carries the value V.
                c.PostBack(P + "RadioButtonListTipoPreset$1", P + "RadioButtonListTipoPreset", "V");
                // The position's only grade draws from a product-1 tank, so DIES is refused and
                // CORR is accepted next.
                c.PostBack(P + "LinkButtonConfirmar", P + "RadioButtonListProducto", "DIES", P + "TextBoxValor", "5");
                Assert.True(c.Contiene("La posición no tiene ese producto"));
                c.PostBack(P + "LinkButtonConfirmar", P + "RadioButtonListProducto", "CORR", P + "TextBoxValor", "5");
                Assert.True(c.Contiene("Preset enviado a la posición"));
                Assert.Equal(1, Convert.ToInt32(Conexion.Escalar(
                    "SELECT COUNT(*) FROM ProgramacionVenta WHERE IdPosicion = @p AND IdGrado = @g AND IdTipoProgramacion = 'V' AND ValorProgramado = 5",
                    "@p", e.IdPosicion, "@g", e.IdGrado)));
            }
        }

        [Fact]
        public void DashboardsYEstadoEDSMuestranLasVentasYLosTanques()
        {
            Equipo e = CrearEquipo();
            // A day derived from the suffix hash, up to 20000 days past a fixed base date. This
            // keeps each run's historic sales on a day no other run fills.
            DateTime dia = new DateTime(2041, 1, 1).AddDays(Math.Abs(e.Sufijo.GetHashCode()) % 20000);
            // Gives the tank a level reading from five minutes ago, which the EDS status page can
            // show.
            Conexion.Ejecutar("INSERT INTO AlturaTanque (IdTanque, FechaMedicion, Altura, AlturaAgua, Volumen, TipoUsuario) VALUES (@t, @f, 150, 1.5, 7500, 'USUARIO')",
                "@t", e.IdTanque, "@f", DateTime.Now.AddMinutes(-5));
            // The day's last sale is on a grade the position lacks: no known product.
            foreach (DateTime fin in new[] { DateTime.Now.AddMinutes(-2), dia.AddHours(9), dia.AddHours(9).AddMinutes(30), dia.AddHours(10) })
            {
                // One sale from two minutes ago feeds today's dashboard. The three sales on the
                // chosen day feed the historic dashboard, and the sale at hour 10 carries grade 2.
                new VentaBL().insertarVenta(new Venta
                {
                    idEstacion = 1, numeroPosicionLocal = e.PosicionLocal, numeroGradoLocal = fin == dia.AddHours(10) ? 2 : 1, idIslero = e.IdIslero, fechaInicial = fin.AddMinutes(-1), fechaFinal = fin,
                    precio = 10000m, dinero = 30000m, volumen = 3m, volumenInicial = 0m, volumenFinal = 3m, dineroInicial = 0m, dineroFinal = 30000m, idTipoTransaccion = "EFEC"
                }, 0, 0);
            }
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                c.Get("Dashboard.aspx");
                Assert.Contains("drawChart_VentasCombustiblePorIslero", c.Html);
                Assert.Contains("<script src=\"https://www.gstatic.com/charts/loader.js\"></script>", c.Html);
                // Only today's single sale of 30000 counts on the current dashboard.
                Assert.True(c.Contiene("'" + e.Islero + "', 30000"));
                Assert.Contains("'P" + e.PosicionLocal + "'", c.Html);

                c.Get("DashboardAnt.aspx");
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxFecha", dia.ToString("yyyy-MM-dd"));
                // The three sales on the chosen day give a count of 3 and a total of 3 × 30000 =
                // 90000 for the attendant.
                Assert.Equal("3", c.Texto("LabelCantidad"));
                Assert.True(c.Contiene("['" + e.Islero + "', 90000"));
                Assert.True(c.Contiene("Sin producto"));
                // Stripping ".000" removes formatting differences. The check then expects a row
                // for hour 9 followed by a value that begins with 6, which fits the two 30000
                // sales that end in that hour.
                Assert.Contains("[9,6", c.Html.Replace(".000", ""));

                c.Get("EstadoEDS.aspx");
                Assert.Contains("EstadoPosicion1.png", c.Html);
                Assert.Contains("EstadoTanqueCargado.png", c.Html);
                c.PostBack(P + "LinkButtonActualizar");
                Assert.True(c.Contiene("Disponible"));
            }
        }

        [Fact]
        public void SoporteEnviaMensajesALaTarjetaYLosMuestraEnElLog()
        {
            Equipo e = CrearEquipo();
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                Assert.Contains("InicioSoporte.aspx", c.Html);
                c.Get("InicioSoporte.aspx");
                c.Get("TransmisionMensajesTarjetaSky.aspx");
                Assert.Contains(e.IdDispensador, c.Html);
                // Changing the message type posts back with both selections, so the page knows the
                // type and the target card before confirming.
                c.PostBack(P + "DropDownListTipoMensaje", P + "DropDownListTipoMensaje", "6", P + "DropDownListTarjetaSky", e.IdDispensador);
                c.PostBack(P + "LinkButtonConfirmar");
                // For message type 6 the label shows the raw boolean result of the send.
                Assert.Equal("True", c.Texto("LabelMensaje"));
                c.PostBack(P + "DropDownListTipoMensaje", P + "DropDownListTipoMensaje", "9");
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListModoTrabajo", "1", P + "DropDownListModoEmulacion", "0");
                Assert.Equal("Tarjeta " + e.IdDispensador + " en modo de trabajo 1, modo de emulacion 0", c.Texto("LabelMensaje"));  // contesta stubs/DispositivoEstacion

                // The packet log must contain the mode-change payload that was just sent.
                c.Get("LogPaquetes.aspx");
                Assert.True(c.Contiene("ModoTrabajo:1;ModoEmulacion:0"));
                // The export answers with the Excel content type, and its body lists this
                // dispenser.
                c.PostBack(P + "LinkButtonExportarExcel");
                Assert.Equal("application/vnd.ms-excel", c.TipoContenido);
                Assert.Contains(e.IdDispensador, c.Html);

                c.Get("Transacciones.aspx");
                Assert.Contains("ListarTransacciones.aspx", c.Html);
                c.Get("Prueba.aspx");
                Assert.True(c.Contiene("Prueba"));
            }
        }

        [Fact]
        public void ReglasDeTurnoPresetYClave()
        {
            Equipo e = CrearEquipo();
            Equipo otro = CrearEquipo();
            TurnoBL turnoBL = new TurnoBL();
            // The first shift on an island opens with result 1. A second attendant on the same
            // island is refused with 0.
            Assert.Equal(1, turnoBL.abrirTurno(new MensajeAbrirTurno { idIslero = e.IdIslero, idIsla = e.IdIsla }));
            Assert.Equal(0, turnoBL.abrirTurno(new MensajeAbrirTurno { idIslero = otro.IdIslero, idIsla = e.IdIsla }));
            // Only the attendant with the open shift gets that island's dispenser.
            Assert.Single(turnoBL.traerDispensadoresTurno(e.IdIslero));
            Assert.Empty(turnoBL.traerDispensadoresTurno(otro.IdIslero));

            // The preset fails when the grade belongs to a different position. The next line
            // checks that totals fail for an unknown dispenser.
            Assert.False(new DispensadorBL().enviarPreset(new ProgramacionVenta { IdEstacion = 1, IdPosicion = e.IdPosicion, IdGrado = otro.IdGrado, IdTipoProgramacion = "F" }));
            Assert.False(new DispensadorBL().SolicitarTotales("NO-EXISTE"));

            IsleroBL isleroBL = new IsleroBL();
            Assert.Equal(e.IdIslero, isleroBL.AutenticarIslero(e.Cedula, "Clave-1").idIslero);
            Conexion.Ejecutar("UPDATE Islero SET Activo = 0 WHERE IdIslero = @i", "@i", e.IdIslero);
            // Once an attendant is inactive, authentication still returns an object, but with
            // idIslero 0.
            Assert.Equal(0, isleroBL.AutenticarIslero(e.Cedula, "Clave-1").idIslero);
        }
    }
}
