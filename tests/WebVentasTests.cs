/*
 * Exercises the billing and sales pages as the administrator of station 1. Web postbacks are mixed
 * with direct library and SQL calls that set up data and check what was stored. A lazily built set
 * of equipment is shared by all tests. Vender records cash sales on it and returns station-local
 * receipts, which IdVenta turns into global sale ids. Resolucion creates billing resolutions whose
 * numeric range decides which receipts count as invoices. Grid rows are driven by finding the
 * postback argument in the row that shows a given text (Comando) and posting it (Fila).
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using Entidades;
using IOTControl;
using IOTData;
using Xunit;

namespace IOT.Tests
{
    /// <summary>
    /// W23-W28 against the served app as the administrator (station 1): billing resolutions, invoices
    /// (void, debit note), fuel sales, cash to credit, rejected credit authorizations and card
    /// transactions. Sales come in through VentaBL.insertarVenta on equipment these tests add to
    /// station 1 (island, dispenser, position, tank, grade, attendant with an open shift).
    /// </summary>
    public class WebVentasTests
    {
        /// <summary>
        /// ASP.NET gives this prefix to controls inside the master page's content placeholder.
        /// Appending a control id gives the posted field name or event target.
        /// </summary>
        private const string P = "ctl00$ContentPlaceHolder1$";

        /// <summary>
        /// Ids of the shared equipment. Vender sells on NumeroPosicion with grade 1 and IdIslero,
        /// while W27 and W28 also use IdGrado and IdDispensador.
        /// </summary>
        private class Equipo
        {
            public string IdDispensador;
            public int NumeroPosicion, IdGrado, IdIslero;
        }

        /// <summary>
        /// Built on the first Value access and then reused by every test in the class, so the
        /// equipment is inserted once per run. Lazy's default mode also keeps concurrent first
        /// accesses from inserting it twice.
        /// </summary>
        private static readonly Lazy<Equipo> equipo = new Lazy<Equipo>(CrearEquipo);

        /// <summary>
        /// Inserts in dependency order: island, a dispenser on that island, a position on the
        /// dispenser, a tank, a grade joining position and tank, an attendant, then a shift for the
        /// attendant on the island. Each station-local number is station 1's current maximum plus
        /// one, so with islands 1 to 3 the new island gets 4. COALESCE makes the first number 1
        /// when there are no rows yet.
        /// </summary>
        private static Equipo CrearEquipo()
        {
            Equipo e = new Equipo();
            string sufijo = Sufijo();
            // The insert and LAST_INSERT_ID run in one command, so the scalar is the id just
            // generated for the island.
            int idIsla = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Isla (IdEstacion, NumeroIslaLocal) SELECT 1, COALESCE(MAX(NumeroIslaLocal), 0) + 1 FROM Isla WHERE IdEstacion = 1; SELECT LAST_INSERT_ID();"));
            // The dispenser key is text, not a generated id, so the random suffix keeps it from
            // colliding with rows from earlier runs.
            e.IdDispensador = "P9-" + sufijo;
            Conexion.Ejecutar("INSERT INTO Dispensador (IdDispensador, IdEstacion, IdIsla, NumeroDispensadorLocal) "
                + "SELECT @d, 1, @isla, COALESCE(MAX(NumeroDispensadorLocal), 0) + 1 FROM Dispensador WHERE IdEstacion = 1", "@d", e.IdDispensador, "@isla", idIsla);
            // The number is taken over the positions of all of station 1's dispensers, because
            // sales address a position by this station-local number.
            e.NumeroPosicion = Convert.ToInt32(Conexion.Escalar(
                "SELECT COALESCE(MAX(p.NumeroPosicionLocal), 0) + 1 FROM Posicion p JOIN Dispensador d ON d.IdDispensador = p.IdDispensador WHERE d.IdEstacion = 1"));
            int idPosicion = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Posicion (IdDispensador, NumeroPosicionLocal, NumeroGrados) VALUES (@d, @n, 1); SELECT LAST_INSERT_ID();",
                "@d", e.IdDispensador, "@n", e.NumeroPosicion));
            int idTanque = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Tanque (IdEstacion, NumeroTanqueLocal, IdProducto) SELECT 1, COALESCE(MAX(NumeroTanqueLocal), 0) + 1, 1 FROM Tanque WHERE IdEstacion = 1; "
                + "SELECT LAST_INSERT_ID();"));
            // Grade local number 1 matches the numeroGradoLocal = 1 used by Vender and by the
            // recovered sale in W25.
            e.IdGrado = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Grado (IdPosicion, NumeroGradoLocal, IdTanque, IdNivelPrecio) VALUES (@p, 1, @t, 1); SELECT LAST_INSERT_ID();",
                "@p", idPosicion, "@t", idTanque));
            e.IdIslero = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Islero (IdEstacion, Cedula, Nombres, Apellidos) VALUES (1, @cedula, 'Luis', 'Mora'); SELECT LAST_INSERT_ID();", "@cedula", sufijo));
            // DateTime.Today opens the shift at midnight of the current day, before any sale the
            // tests record.
            Conexion.Ejecutar("INSERT INTO Turno (IdEstacion, IdTurnoLocal, IdIsla, IdIslero, FechaApertura) VALUES (1, 1, @isla, @i, @apertura)",
                "@isla", idIsla, "@i", e.IdIslero, "@apertura", DateTime.Today);
            return e;
        }

        private static string Sufijo()
        {
            // Eight uppercase hex digits from a new GUID's hyphen-free form, for example
            // "3F2A9C01". Tests cut it further for plates.
            return Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
        }

        /// <summary>Cash sale of pDinero at 10000 a gallon on the test position; returns its receipt.</summary>
        private static int Vender(decimal pDinero, string pPlaca)
        {
            // The sale runs from five to three minutes ago. Its volume is money over the 10000
            // price, so 80000 gives 8 gallons. The first call also creates the equipment.
            DateTime inicio = DateTime.Now.AddMinutes(-5);
            return new VentaBL().insertarVenta(new Venta
            {
                idEstacion = 1,
                numeroPosicionLocal = equipo.Value.NumeroPosicion,
                numeroGradoLocal = 1,
                idIslero = equipo.Value.IdIslero,
                fechaInicial = inicio,
                fechaFinal = inicio.AddMinutes(2),
                precio = 10000m,
                dinero = pDinero,
                volumen = pDinero / 10000m,
                placa = pPlaca,
                kilometraje = 1000,
                idTipoTransaccion = "EFEC"
            }, 0, 0);
        }

        /// <summary>
        /// Looks the sale up by station 1 and its local receipt and takes the first result, so the
        /// receipt must already exist.
        /// </summary>
        private static int IdVenta(int pRecibo)
        {
            return new VentaBL().TraerVentaResumidaPorIdVentaLocal(1, pRecibo)[0].IdVenta;
        }

        /// <summary>Resolution of station 1 numbering pDesde..pHasta, through the library.</summary>
        private static int Resolucion(string pTipoFactura, int pDesde, int pHasta)
        {
            // Each resolution gets a fresh document number from Sufijo, prefix T, validity from
            // today for one year and the technical key "clave". The POS path does not keep the
            // key, as Resolucion_NumeroDocumentoUnicoPorEstacion checks.
            ResolucionFacturacion r = new ResolucionFacturacion
            {
                IdEstacion = 1, NumeroDocumento = "DOC-" + Sufijo(), Prefijo = "T", FechaInicio = DateTime.Today, FechaFin = DateTime.Today.AddYears(1),
                RangoInicial = pDesde, RangoFinal = pHasta, Activa = true, DiasAlerta = 10, FacturasAlerta = 10, TipoResolucion = "Combustible",
                TipoFactura = pTipoFactura, ClaveTecnica = "clave"
            };
            ResolucionFacturacionBL bl = new ResolucionFacturacionBL();
            // Tests use the returned value as the new resolution's id.
            return pTipoFactura == "Facturacion POS" ? bl.InsertarResolucionfacturacion(r, 1) : bl.InsertarResolucionfacturacionElectronica(r, 1);
        }

        /// <summary>Clicks the grid command (Select, Anular...) of the row that shows pTexto.</summary>
        private static string Fila(WebClient c, string pGrilla, string pComando, string pTexto)
        {
            // Posts the grid as event target with the argument Comando found, for example
            // "Anular$2" on GridViewFacturas.
            return c.PostBack(P + pGrilla, "__EVENTARGUMENT", Comando(c, pComando, pTexto));
        }

        /// <summary>Postback argument ("Select$3") of the grid command in the row that shows pTexto.</summary>
        private static string Comando(WebClient c, string pComando, string pTexto)
        {
            // Singleline lets a row span lines, and the lazy .*? ends it at its first </tr>.
            // Within a row the first "Command$N" is taken. The row counts only if some element's
            // whole text equals pTexto, so ">104<" does not match a row showing 1042. Returns null
            // when no row qualifies.
            foreach (Match fila in Regex.Matches(c.Html, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline))
            {
                Match m = Regex.Match(fila.Value, pComando + "\\$(\\d+)");
                if (fila.Value.Contains(">" + pTexto + "<") && m.Success)
                    return m.Value;
            }
            return null;
        }

        [Fact]
        public void W23_ResolucionSeAdicionaSeListaYSeEdita()
        {
            // "18764" plus eight random digits gives a document number unlikely to exist yet. The
            // first insert then succeeds and the identical second one is refused.
            string numero = "18764" + new Random().Next(10000000, 99999999);
            // Name and value pairs in the order PostBack takes them. The dates lie far in the
            // future.
            string[] campos =
            {
                P + "TextBoxNumeroDocumento", numero, P + "TextBoxFechaInicio", "2090-01-01", P + "TextBoxFechaFinal", "2091-12-31",
                P + "TextBoxNumeroInicial", "1", P + "TextBoxNumeroFinal", "5000", P + "TextBoxPrefijo", "PW", P + "DropDownListActivo", "True",
                P + "TextBoxDiasAlerta", "30", P + "TextBoxFacturasAlerta", "100", P + "DropDownListTipoResolucion", "Combustible",
                P + "DropDownListTipoFacturacion", "Facturacion POS"
            };
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                // The administrator's menu must show the link before the page is opened.
                Assert.Contains("href=\"ResolucionFacturacionCanasta.aspx\"", c.Html);
                c.Get("ResolucionFacturacionCanasta.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                Assert.EndsWith("/InsertarResolucionFacturacion.aspx", c.Url.AbsolutePath);
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.StartsWith("Actividad ejecutada exitosamente. Identificación del registro:", c.Texto("LabelMensaje"));
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.Equal("NumeroDocumento ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));

                c.Get("ResolucionFacturacionCanasta.aspx");
                // Select on the row showing the new document number opens the edit page.
                Fila(c, "GridViewResolucionFacturacion", "Select", numero);
                Assert.EndsWith("/ActualizarResolucionFacturacion.aspx", c.Url.AbsolutePath);
                Assert.Equal("PW", WebClient.CamposFormulario(c.Html)[P + "TextBoxPrefijo"]);
                // A POS resolution has no technical key, so the edit form shows "NO APLICA".
                Assert.Equal("NO APLICA", WebClient.CamposFormulario(c.Html)[P + "TextBoxClaveTecnica"]);
                // Changes the prefix to PX and the invoice alert count to 200 through the fuel
                // alert drop-down. The library read below confirms both were stored and the type
                // stayed Combustible.
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxPrefijo", "PX", P + "DropDownListFacturasAlertaCombustible", "200");
                Assert.StartsWith("Actividad ejecutada exitosamente. ID:", c.Texto("LabelMensaje"));

                c.Get("ResolucionFacturacionCanasta.aspx");
                Assert.NotNull(Comando(c, "Select", "PX"));
                ResolucionFacturacion guardada = new ResolucionFacturacionBL().TraerResolucionesFacturacion(1).Find(r => r.NumeroDocumento == numero);
                Assert.Equal("PX", guardada.Prefijo);
                Assert.Equal(200, guardada.FacturasAlerta);
                Assert.Equal("Combustible", guardada.TipoResolucion);

                // An electronic resolution made through the library is opened from the same grid
                // to check that its technical key can be edited there.
                int idElectronica = Resolucion("Facturacion Electronica", 1, 10);
                c.Get("ResolucionFacturacionCanasta.aspx");
                Fila(c, "GridViewResolucionFacturacion", "Select", new ResolucionFacturacionBL().TraerResolucionFacturacion(idElectronica).NumeroDocumento);
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxClaveTecnica", "clave nueva");
                Assert.StartsWith("Actividad ejecutada exitosamente. ID:", c.Texto("LabelMensaje"));
                Assert.Equal("clave nueva", new ResolucionFacturacionBL().TraerResolucionFacturacion(idElectronica).ClaveTecnica);
            }
        }

        [Fact]
        public void W24_FacturaRecibeNotaDebitoYSeAnula()
        {
            // The resolution starts at this sale's receipt and spans 100 more, so the receipt is
            // its first invoice; receipt 500 gives the range 500 to 600.
            int recibo = Vender(80000m, "FAC" + Sufijo().Substring(0, 3));
            int idResolucion = Resolucion("Facturacion POS", recibo, recibo + 100);
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                c.Get("MenuFacturacion.aspx");
                Assert.Contains("href=\"Facturas.aspx\"", c.Html);
                c.Get("Facturas.aspx");
                // The drop-down is its own event target, as an auto-postback sends it, with the
                // new resolution id as its value.
                c.PostBack(P + "DropDownListResolucion", P + "DropDownListResolucion", idResolucion.ToString());
                string notaDebito = Comando(c, "NotaDebito", recibo.ToString());
                Assert.NotNull(notaDebito);

                c.PostBack(P + "GridViewFacturas", "__EVENTARGUMENT", notaDebito);
                Assert.EndsWith("/NotaDebito.aspx", c.Url.AbsolutePath);
                Assert.Equal(recibo.ToString(), WebClient.CamposFormulario(c.Html)[P + "txtFactura"]);
                // An empty amount must fail. Note type 1 is then stored as "Intereses", which the
                // SQL check reads back together with the amount 2500.
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListTipoNota", "1", P + "txtMonto", "");
                Assert.Equal("Ocurrió un error al ejecutar la actividad. No fue posible crear la Nota Debito", c.Texto("LabelMensaje"));
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListTipoNota", "1", P + "txtMonto", "2500");
                Assert.EndsWith("/Facturas.aspx", c.Url.AbsolutePath);
                Assert.Equal("Intereses", Conexion.Escalar("SELECT TipoNota FROM NotaDebito WHERE IdResolucionFacturacion = @r AND Factura = @f AND Monto = 2500",
                    "@r", idResolucion, "@f", recibo));

                Fila(c, "GridViewFacturas", "Anular", recibo.ToString());
                Assert.EndsWith("/AnularFactura.aspx", c.Url.AbsolutePath);
                // Voiding needs a reason. An empty one fails, while a text one returns to the
                // list, where the reason is shown.
                c.PostBack(P + "LinkButtonConfirmar", P + "txtMotivo", "");
                Assert.Equal("Ocurrió un error al ejecutar la actividad. No se anuló la factura.", c.Texto("LabelMensaje"));
                c.PostBack(P + "LinkButtonConfirmar", P + "txtMotivo", "Datos del cliente errados");
                Assert.EndsWith("/Facturas.aspx", c.Url.AbsolutePath);
                Assert.Contains(">Datos del cliente errados<", c.Html);
                // Opening the void page again shows the stored reason in a disabled text area.
                Fila(c, "GridViewFacturas", "Anular", recibo.ToString());
                Assert.Matches("<textarea[^>]*disabled=\"disabled\"[^>]*>\\s*Datos del cliente errados</textarea>", c.Html);
            }

            int reciboElectronica = Vender(30000m, null);
            // The range holds a single number, this receipt, so only this sale is an electronic
            // invoice of the resolution.
            int idElectronica = Resolucion("Facturacion Electronica", reciboElectronica, reciboElectronica);
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                c.Get("MenuFacturacionElectronica.aspx");
                c.Get("FacturasElectronicas.aspx");
                c.PostBack(P + "DropDownListResolucion", P + "DropDownListResolucion", idElectronica.ToString());
                Fila(c, "GridViewFacturas", "Anular", reciboElectronica.ToString());
                Assert.EndsWith("/AnularFacturaElectronica.aspx", c.Url.AbsolutePath);
                c.PostBack(P + "LinkButtonConfirmar", P + "txtMotivo", "Factura duplicada");
                Assert.EndsWith("/FacturasElectronicas.aspx", c.Url.AbsolutePath);
                Assert.True(new ResolucionFacturacionElectronicaBL().traerFactura(idElectronica, reciboElectronica).Anulada);
            }
        }

        [Fact]
        public void W25_VentaSeBuscaSeVeYSeEdita()
        {
            // A random plate lets the search by plate and today's date find this sale.
            string placa = "V" + Sufijo().Substring(0, 5);
            int recibo = Vender(45000m, placa);
            string hoy = DateTime.Today.ToString("yyyy-MM-dd");
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                c.Get("MenuVentas.aspx");
                Assert.Contains("href=\"Ventas.aspx\"", c.Html);
                c.Get("Ventas.aspx");
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxPlaca", placa, P + "TextBoxFechaInicial", hoy, P + "TextBoxFechaFinal", hoy);
                string ver = Comando(c, "Select", recibo.ToString());
                Assert.NotNull(ver);
                // PostBack returns the response body. The Excel export sends an HTML table, and
                // the page HTML still holds the plate afterwards.
                Assert.Contains("<table", c.PostBack(P + "LinkButtonExportarExcel"));
                Assert.Contains(">" + placa + "<", c.Html);
                c.Get("Ventas.aspx");
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxPlaca", placa, P + "TextBoxFechaInicial", hoy, P + "TextBoxFechaFinal", hoy);
                // Before the monthly export the page is reloaded and searched again. Its body must
                // start with "PK", the ZIP signature of an xlsx file.
                Assert.StartsWith("PK", c.PostBack(P + "LinkButtonVentasMes"));
                c.Get("Ventas.aspx");
                // A Dinero value with a thousands separator is rejected with a message.
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxDinero", "45.000");
                Assert.Equal("No ingrese decimales en el campo Dinero y tampoco utilice separador de miles", c.Texto("LabelMensaje"));

                // Searching by receipt with Dinero cleared lists the sale, whose Select opens its
                // detail page.
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxRecibo", recibo.ToString(), P + "TextBoxDinero", "");
                Fila(c, "GridViewVentas", "Select", recibo.ToString());
                Assert.EndsWith("/Venta.aspx", c.Url.AbsolutePath);
                Assert.Equal(placa, WebClient.CamposFormulario(c.Html)[P + "TextBoxPlaca"]);
                c.PostBack(P + "LinkButtonActualizarPlaca", P + "TextBoxPlaca", "NUE123");
                Assert.Equal("Actividad ejecutada exitosamente. Dato Placa actualizado.", c.Texto("LabelMensaje"));
                c.PostBack(P + "LinkButtonActualizarKilometraje", P + "TextBoxKilometraje", "123456");
                Assert.Equal("Actividad ejecutada exitosamente. Dato kilometraje actualizado.", c.Texto("LabelMensaje"));
                // Voiding the sale from this page reports an error. Plate and mileage keep the new
                // values, read back through the library.
                c.PostBack(P + "LinkButtonAnularVenta");
                Assert.Equal("Ocurrió un error al ejecutar la actividad.", c.Texto("LabelMensaje"));
                VentaResumida venta = new VentaBL().TraerVentaResumida(IdVenta(recibo));
                Assert.Equal("NUE123", venta.Placa);
                Assert.Equal(123456, venta.Kilometraje);
            }

            // A recovered sale (sent by the controller) is split from its detail page.
            DateTime fin = DateTime.Now.AddMinutes(-1);
            // A recovered sale of 9 gallons for 90000 is inserted as the controller would send it.
            // Recovering 20000 from its detail page leaves 90000 − 20000 = 70000 on it.
            int reciboRecuperada = new VentaBL().insertarVentaBeagle(new VentaBeagleModel
            {
                IdEstacion = 1, NumeroPosicionLocal = equipo.Value.NumeroPosicion, NumeroGradoLocal = 1, FechaInicial = fin.AddMinutes(-2), FechaFinal = fin,
                Volumen = 9m, Dinero = 90000m, Precio = 10000m
            });
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                c.Get("VentasRecuperadas.aspx");
                Fila(c, "GridViewVentas", "Select", reciboRecuperada.ToString());
                Assert.EndsWith("/Venta.aspx", c.Url.AbsolutePath);
                Assert.Contains("TextBoxValorARecuperar", c.Html);
                c.PostBack(P + "LinkButtonValorARecuperar", P + "TextBoxValorARecuperar", "20000");
                Assert.StartsWith("Actividad ejecutada exitosamente. Recibo venta recuperada:", c.Texto("LabelMensajeValorARecuperar"));
                Assert.Equal(70000m, new VentaBL().TraerVentaResumida(IdVenta(reciboRecuperada)).Dinero);
            }
        }

        [Fact]
        public void W26_VentaEnEfectivoPasaACredito()
        {
            string sufijo = Sufijo();
            // Sets up a client, an account holding 500000 and a vehicle whose plate is tied to
            // that account.
            int idCliente = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO ClienteEDS (IdPropietarioEDS, Nombre, NIT) VALUES (1, @nombre, @nit); SELECT LAST_INSERT_ID();",
                "@nombre", "Flota " + sufijo, "@nit", "800" + sufijo));
            int idCuenta = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO CuentaClienteEDS (IdClienteEDS, Nombre, Saldo) VALUES (@c, 'Cuenta', 500000); SELECT LAST_INSERT_ID();", "@c", idCliente));
            string placa = "C" + sufijo.Substring(0, 5);
            Conexion.Ejecutar("INSERT INTO Vehiculo (IdPropietarioEDS, IdClienteEDS, IdCuentaClienteEDS, Placa) VALUES (1, @c, @cuenta, @placa)",
                "@c", idCliente, "@cuenta", idCuenta, "@placa", placa);
            // The 60000 cash sale has no plate; the page assigns the vehicle's plate.
            int recibo = Vender(60000m, null);
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                c.Get("CambioVentaACredito.aspx");
                // An unknown plate yields no results. The right plate lists the vehicle before the
                // change is confirmed.
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxIdVentaLocal", recibo.ToString(), P + "TextBoxPlaca", "NOEXISTE", P + "TextBoxKilometraje", "5000");
                Assert.Equal("La consulta por Placa no produjo resultados.", c.Texto("LabelMensaje"));
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxIdVentaLocal", recibo.ToString(), P + "TextBoxPlaca", placa, P + "TextBoxKilometraje", "5000");
                Assert.Contains(">" + placa + "<", c.Html);
                c.PostBack(P + "LinkButtonConfirmar");
                Assert.Equal("Cambio venta a crédito realizado satisfactoriamente.", c.Texto("LabelMensaje"));
            }
            VentaResumida venta = new VentaBL().TraerVentaResumida(IdVenta(recibo));
            Assert.Equal("CRED", venta.IdTipoTransaccion);
            Assert.Equal(placa, venta.Placa);
            // The sale becomes CRED with the vehicle's plate and is charged to the account: 500000
            // − 60000 = 440000.
            Assert.Equal(440000m, Convert.ToDecimal(Conexion.Escalar("SELECT Saldo FROM CuentaClienteEDS WHERE IdCuentaClienteEDS = @id", "@id", idCuenta)));
        }

        [Fact]
        public void W27_AutorizacionesRechazadasDelDia()
        {
            // A random identifier that no row registers, so the authorization fails and appears in
            // the day's rejected list.
            string identificador = "NOREG-" + Sufijo();
            Encripcion.RijndaelSKY rijndael = new Encripcion.RijndaelSKY();
            // The identifier and "1234" are passed encrypted. The request is for 10000 on the test
            // grade, attendant and dispenser.
            RespuestaAutorizacionOnLine respuesta = new CreditoBL().AutorizacionOnLineMultiple(1, equipo.Value.IdGrado, 0, rijndael.Encriptar(identificador),
                equipo.Value.IdIslero, DateTime.Today, "BANDA", rijndael.Encriptar("1234"), equipo.Value.IdDispensador, 10000m, "");
            Assert.False(respuesta.autorizado);
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                c.Get("MensajesDeErrorVentasCredito.aspx");
                Assert.Contains(">" + identificador + "<", c.Html);
                // The export response must contain an HTML table.
                Assert.Contains("<table", c.PostBack(P + "LinkButtonExportarExcel"));
                c.Get("MensajesDeErrorVentasCredito.aspx");
                // A date with no rejections gives a message naming the day, and an empty date is
                // refused.
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxFecha", "2001-01-01");
                Assert.Equal("La consulta para el día 2001-01-01 no produjo resultados", c.Texto("LabelMensaje"));
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxFecha", "");
                Assert.Equal("Debe ingresar la fecha de consulta.", c.Texto("LabelMensaje"));
            }
        }

        [Fact]
        public void W28_TransaccionCredibancoSeMandaAnular()
        {
            // A station code is set only when none exists, and then whichever code the station has
            // is read. The payment below is addressed by that code and the position number.
            Conexion.Ejecutar("UPDATE Estacion SET CodigoRedeban = 'EDS1' WHERE IdEstacion = 1 AND CodigoRedeban IS NULL");
            string codigo = Conexion.Escalar("SELECT CodigoRedeban FROM Estacion WHERE IdEstacion = 1").ToString();
            int recibo = Vender(50000m, null);
            string referencia = "R" + Sufijo();
            // The second argument is comma-separated. It starts with the global sale id and the
            // amount 50000 and holds the random reference used to find the row.
            string idPago = new VentaBL().insertarPagoCredibanco(codigo + "," + equipo.Value.NumeroPosicion,
                IdVenta(recibo) + ",50000,00,AUT1," + referencia + ",VISA,4321");
            Assert.True(int.Parse(idPago) > 0);
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                Assert.Contains("href=\"ListarTransacciones.aspx\"", c.Html);
                c.Get("ListarTransacciones.aspx");
                // The tempered pattern (?:(?!</tr>).)* keeps the match inside one row: the one
                // showing the reference and its btnSelect button labelled APROBADA. Group 1 is the
                // button's field name.
                Match boton = Regex.Match(c.Html, "<tr[^>]*>(?:(?!</tr>).)*>" + referencia + "<(?:(?!</tr>).)*name=\"([^\"]*btnSelect)\" value=\"APROBADA\"", RegexOptions.Singleline);
                Assert.True(boton.Success);
                // Posting the button name with its label submits the form the way that button
                // would.
                c.Post(boton.Groups[1].Value, "APROBADA");
                Assert.Matches(new Regex(">" + referencia + "<(?:(?!</tr>).)*value=\"EN PROCESO DE ANULACIÓN\" disabled=\"disabled\"", RegexOptions.Singleline), c.Html);
            }
            // The library void call for the same sale then returns false.
            Assert.False(new LogTransaccionCredibancoBL().anularLogTransacciones(1, IdVenta(recibo).ToString()));
        }

        [Fact]
        public void Factura_SoloEnElRangoYUnaSolaAnulacion()
        {
            int recibo = Vender(20000m, null);
            // The range starts one past this receipt, so this sale falls outside it; receipt 700
            // gives 701 to 750.
            int idResolucion = Resolucion("Facturacion POS", recibo + 1, recibo + 50);
            ResolucionFacturacionBL bl = new ResolucionFacturacionBL();

            // Outside the range the receipt is not listed, and neither a void nor a debit note is
            // accepted.
            Assert.DoesNotContain(bl.TraerFacturas(idResolucion, -1), f => f.Factura == recibo);
            Assert.False(bl.anularFactura(idResolucion, recibo, "Fuera de rango", 1));
            Assert.False(bl.CrearNotaDebito(idResolucion, recibo, "1000", "Otros", 1));

            // The next sale's receipt is inside the range only while fewer than 50 receipts are
            // issued in between.
            int siguiente = Vender(25000m, null);
            Assert.Equal(siguiente, bl.traerFactura(idResolucion, siguiente).Factura);
            // A non-numeric amount is refused.
            Assert.False(bl.CrearNotaDebito(idResolucion, siguiente, "abc", "Otros", 1));
            // The first void succeeds. A second void and a later debit note fail, and the stored
            // reason stays the first one.
            Assert.True(bl.anularFactura(idResolucion, siguiente, "Error de digitacion", 1));
            Assert.False(bl.anularFactura(idResolucion, siguiente, "Otra vez", 1));
            Assert.False(bl.CrearNotaDebito(idResolucion, siguiente, "1000", "Otros", 1));
            Assert.Equal("Error de digitacion", bl.traerFactura(idResolucion, siguiente).Motivo);
        }

        [Fact]
        public void Resolucion_NumeroDocumentoUnicoPorEstacion()
        {
            ResolucionFacturacionBL bl = new ResolucionFacturacionBL();
            int id = Resolucion("Facturacion Electronica", 1, 10);
            ResolucionFacturacion r = bl.TraerResolucionFacturacion(id);
            // The electronic path keeps the technical key.
            Assert.Equal("clave", r.ClaveTecnica);
            // Inserting the same object again returns -1 because its document number is taken.
            Assert.Equal(-1, bl.InsertarResolucionfacturacion(r, 1));
            ResolucionFacturacion otra = bl.TraerResolucionFacturacion(Resolucion("Facturacion POS", 1, 10));
            // The POS path stores no technical key.
            Assert.Null(otra.ClaveTecnica);
            otra.NumeroDocumento = r.NumeroDocumento;
            // Updating another resolution to a taken number also returns -1. The contingency
            // update of the owner returns its id and keeps the key.
            Assert.Equal(-1, bl.ActualizarResolucionFacturacion(otra));
            Assert.Equal(id, bl.ActualizarResolucionFacturacionContingencia(r));
            Assert.Equal("clave", bl.TraerResolucionFacturacion(id).ClaveTecnica);
        }
    }
}
