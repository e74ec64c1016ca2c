/*
 * Drives the served web application through a WebClient and checks that invoice, shop, fleet, tank
 * and equipment reports, and the reports menu, show rows built from data each test seeds. Most
 * tests first call CrearEquipo, which inserts an island, dispenser, position, tank, grade and
 * attendant for station 1 straight through Conexion and derives a far-future day from a random
 * suffix, so a report filtered to that day sees only that test's sales. Sales go in through
 * VentaBL via Vender, and other business classes add resolutions, notes, accounts, vehicles, tank
 * readings and movements. Fila builds the leading cells of an expected table row, and each
 * assertion searches the returned HTML for it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Entidades;
using IOTControl;
using IOTData;
using IOTMensajes;
using Xunit;

namespace IOT.Tests
{
    /// <summary>
    /// W35-W38 against the served app as the administrator (station 1): invoice, shop, fleet, tank and
    /// equipment reports (rendered by the ReportViewer stand-in as HTML tables) and the reports menu.
    /// Each test adds its own equipment to station 1 and sells on a day of its own far in the future
    /// (fleet movements are stamped now), through VentaBL and the other libraries.
    /// </summary>
    public class WebReportes2Tests
    {
        /// <summary>
        /// Prefix of the ASP.NET names of controls inside the content placeholder; every posted
        /// field and event target is P plus the control's ID.
        /// </summary>
        private const string P = "ctl00$ContentPlaceHolder1$";

        /// <summary>
        /// Carries what CrearEquipo made and later steps need: local numbers as the reports print
        /// them (Posicion, Isla, Dispensador), database ids (IdIslero, IdTanque), the tank's
        /// TanqueVR number, the suffix and the test's day.
        /// </summary>
        private class Equipo
        {
            public int Posicion, IdIslero, IdTanque, Isla, Dispensador, TanqueVR;
            public string Sufijo;
            public DateTime Dia;
            /// <summary>
            /// The day in the format the report date cells use; tests append " 00:00:00" or "
            /// 23:59:59" to span it.
            /// </summary>
            public string Fecha { get { return Dia.ToString("yyyy-MM-dd"); } }
        }

        /// <summary>Island, dispenser (next service at 10000), position, tank of Gasolina Corriente, grade 1 and an attendant.</summary>
        private static Equipo CrearEquipo()
        {
            // Eight upper-case hex characters of a new GUID; they end up in the cedula, dispenser
            // id, plates, names and comments, so this test's rows can be told apart.
            Equipo e = new Equipo { Sufijo = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper() };
            // Day offset of 0 to 19999 days from 2100-01-01; for example a hash whose absolute
            // value is 45123 gives 45123 % 20000 = 5123 days.
            e.Dia = new DateTime(2100, 1, 1).AddDays(Math.Abs(e.Sufijo.GetHashCode()) % 20000);
            // The next island number is the station's highest plus one (1 when there is none),
            // computed in the insert itself; LAST_INSERT_ID returns the new IdIsla.
            int idIsla = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Isla (IdEstacion, NumeroIslaLocal) SELECT 1, COALESCE(MAX(NumeroIslaLocal), 0) + 1 FROM Isla WHERE IdEstacion = 1; SELECT LAST_INSERT_ID();"));
            // Reports and the island filter show the local island number, not the id, so it is
            // read back.
            e.Isla = Convert.ToInt32(Conexion.Escalar("SELECT NumeroIslaLocal FROM Isla WHERE IdIsla = @i", "@i", idIsla));
            string idDispensador = "Q-" + e.Sufijo;
            // ProximoServicio of 10000 is the baseline W38 expects in the next-service report.
            Conexion.Ejecutar("INSERT INTO Dispensador (IdDispensador, IdEstacion, IdIsla, NumeroDispensadorLocal, ProximoServicio) "
                + "SELECT @d, 1, @isla, COALESCE(MAX(NumeroDispensadorLocal), 0) + 1, 10000 FROM Dispensador WHERE IdEstacion = 1", "@d", idDispensador, "@isla", idIsla);
            // Read back so W38 can find this dispenser's row by its local number.
            e.Dispensador = Convert.ToInt32(Conexion.Escalar("SELECT NumeroDispensadorLocal FROM Dispensador WHERE IdDispensador = @d", "@d", idDispensador));
            // Position numbers are counted over all dispensers of station 1 through the join,
            // since a sale names its position by this station-wide local number.
            e.Posicion = Convert.ToInt32(Conexion.Escalar(
                "SELECT COALESCE(MAX(p.NumeroPosicionLocal), 0) + 1 FROM Posicion p JOIN Dispensador d ON d.IdDispensador = p.IdDispensador WHERE d.IdEstacion = 1"));
            // One grade on the position; Vender always sells grade 1.
            int idPosicion = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Posicion (IdDispensador, NumeroPosicionLocal, NumeroGrados) VALUES (@d, @n, 1); SELECT LAST_INSERT_ID();", "@d", idDispensador, "@n", e.Posicion));
            // A number from 1000 to 1000999; W38's discharge message reaches the tank only through
            // it.
            e.TanqueVR = 1000 + Math.Abs(e.Sufijo.GetHashCode()) % 1000000;
            // Product 1 is the one the reports print as Gasolina Corriente.
            e.IdTanque = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Tanque (IdEstacion, NumeroTanqueLocal, IdProducto, NumeroTanqueVeederRoot) SELECT 1, COALESCE(MAX(NumeroTanqueLocal), 0) + 1, 1, @vr "
                + "FROM Tanque WHERE IdEstacion = 1; SELECT LAST_INSERT_ID();", "@vr", e.TanqueVR));
            // Grade 1 ties the position to the new tank at price level 1, so this equipment's
            // sales are drawn from this tank.
            Conexion.Ejecutar("INSERT INTO Grado (IdPosicion, NumeroGradoLocal, IdTanque, IdNivelPrecio) VALUES (@p, 1, @t, 1)", "@p", idPosicion, "@t", e.IdTanque);
            // The suffix as cedula keeps each attendant distinct; the reports print the names as
            // one full name.
            e.IdIslero = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Islero (IdEstacion, Cedula, Nombres, Apellidos) VALUES (1, @cedula, 'Luz', 'Mora'); SELECT LAST_INSERT_ID();", "@cedula", e.Sufijo));
            return e;
        }

        /// <summary>Cash sale of pDinero at pPrecio ending at pFin; returns its receipt.</summary>
        private static int Vender(Equipo e, DateTime pFin, decimal pDinero, decimal pPrecio = 10000m, string pPlaca = null)
        {
            // The sale lasts two minutes and ends at pFin; volume is money over price, e.g. 25000
            // at 10000 gives 2.5, printed "2.500". The default plate is the same "Q" plus five
            // characters W35 expects, and the returned receipt number is what the report rows
            // show.
            return new VentaBL().insertarVenta(new Venta
            {
                idEstacion = 1, numeroPosicionLocal = e.Posicion, numeroGradoLocal = 1, idIslero = e.IdIslero, fechaInicial = pFin.AddMinutes(-2),
                fechaFinal = pFin, precio = pPrecio, dinero = pDinero, volumen = pDinero / pPrecio, placa = pPlaca ?? "Q" + e.Sufijo.Substring(0, 5), idTipoTransaccion = "EFEC"
            }, 0, 0);
        }


        /// <summary>A report row that starts with these cells.</summary>
        private static string Fila(params object[] celdas)
        {
            // Leaves the row unclosed so it matches any row that begins with these cells;
            // Fila("a", 2) gives "<tr><td>a</td><td>2</td>", and Fila(prefix) alone matches every
            // row that starts with that prefix.
            return "<tr><td>" + string.Join("</td><td>", celdas) + "</td>";
        }

        /// <summary>
        /// Registers an active resolution for station 1, valid from today for a year, numbering
        /// pDesde to pHasta under the prefix; "Facturacion POS" goes through the POS insert, any
        /// other type through the electronic one. Its document number "DOC-" plus prefix appears in
        /// each invoice row.
        /// </summary>
        private static int Resolucion(string pTipoFactura, string pPrefijo, int pDesde, int pHasta)
        {
            ResolucionFacturacion r = new ResolucionFacturacion
            {
                IdEstacion = 1, NumeroDocumento = "DOC-" + pPrefijo, Prefijo = pPrefijo, FechaInicio = DateTime.Today, FechaFin = DateTime.Today.AddYears(1),
                RangoInicial = pDesde, RangoFinal = pHasta, Activa = true, TipoResolucion = "Combustible", TipoFactura = pTipoFactura, ClaveTecnica = "clave"
            };
            ResolucionFacturacionBL bl = new ResolucionFacturacionBL();
            return pTipoFactura == "Facturacion POS" ? bl.InsertarResolucionfacturacion(r, 1) : bl.InsertarResolucionfacturacionElectronica(r, 1);
        }

        [Fact]
        public void W35_FacturasPorNumeroYFechasAnuladasYExcel()
        {
            Equipo e = CrearEquipo();
            DateTime d = e.Dia.AddHours(7);
            // Three sales at 07:00, 08:00 and 09:00 of the test day: 2.5, 4 and 1 gallons.
            int r1 = Vender(e, d, 25000m), r2 = Vender(e, d.AddHours(1), 40000m), r3 = Vender(e, d.AddHours(2), 10000m);
            // Distinct "P" and "E" prefixes let the assertions tell POS rows from electronic ones.
            string pos = "P" + e.Sufijo.Substring(0, 6), fe = "E" + e.Sufijo.Substring(0, 6), placa = "Q" + e.Sufijo.Substring(0, 5);
            // Receipts r1 to r2 fall under the POS resolution and r3 alone under the electronic
            // one, which is how each invoice gets its prefix.
            int idPos = Resolucion("Facturacion POS", pos, r1, r2), idFe = Resolucion("Facturacion Electronica", fe, r3, r3);
            ResolucionFacturacionBL bl = new ResolucionFacturacionBL();
            // The 2500 debit note shows up as "2500.000" in r1's row, which stays not voided
            // ("No").
            Assert.True(bl.CrearNotaDebito(idPos, r1, "2500", "Intereses", 1));
            // Both voids carry the suffix in the reason so the voided reports can be checked by
            // it.
            Assert.True(bl.anularFactura(idPos, r2, "Cliente errado " + e.Sufijo, 1));
            Assert.True(bl.anularFactura(idFe, r3, "Duplicada " + e.Sufijo, 1));
            // Field pairs spanning the whole test day, for pages whose date boxes are named
            // TexBox....
            string[] dia = { P + "TexBoxFechaIni", e.Fecha + " 00:00:00", P + "TexBoxFechaFin", e.Fecha + " 23:59:59" };
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                c.Get("MenuFacturacion.aspx");
                Assert.Contains("href=\"WebReporteFacturasCombustible.aspx\"", c.Html);
                c.Get("WebReporteFacturasCombustible.aspx");
                // The first argument is the event target; the rest are name/value pairs posted
                // with the form.
                c.PostBack(P + "LinkButtonConsultar", dia);
                // Cells: prefix, number, time, document, plate, product, volume, money, debit
                // note, voided.
                Assert.Contains(Fila(pos, r1, e.Fecha + " 07:00:00", "DOC-" + pos, placa, "Gasolina Corriente", "2.500", "25000.000", "2500.000", "No"), c.Html);
                Assert.Contains(Fila(pos, r2, e.Fecha + " 08:00:00", "DOC-" + pos, placa, "Gasolina Corriente", "4.000", "40000.000", "0.000", "Si"), c.Html);
                // No electronic invoice appears in the fuel invoice report.
                Assert.DoesNotContain(Fila(fe), c.Html);
                // Filtering by number alone leaves only r2.
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxNumeroFactura", r2.ToString());
                Assert.Contains(Fila(pos, r2), c.Html);
                Assert.DoesNotContain(Fila(pos, r1), c.Html);

                c.Get("ReporteFacturasAnuladas.aspx");
                c.PostBack(P + "LinkButtonConsultar", dia);
                // The voided report lists r2 with its reason, and r1, never voided, is absent.
                Assert.Contains(Fila(pos, r2, e.Fecha + " 08:00:00", "DOC-" + pos, "40000.000", "Cliente errado " + e.Sufijo), c.Html);
                Assert.DoesNotContain(Fila(pos, r1), c.Html);

                c.Get("MenuFacturacionElectronica.aspx");
                Assert.Contains("href=\"ReporteFacturasElectronicasTurno.aspx\"", c.Html);
                c.Get("ReporteFacturasElectronicasTurno.aspx");
                // The electronic report lists only r3 and no POS invoice.
                c.PostBack(P + "LinkButtonConsultar", dia);
                string fila = Fila(fe, r3, e.Fecha + " 09:00:00", "DOC-" + fe, placa, "Gasolina Corriente", "1.000", "10000.000", "Si");
                Assert.Contains(fila, c.Html);
                Assert.DoesNotContain(Fila(pos), c.Html);
                // The export posts back and the response is sent with the Excel content type while
                // keeping the same table row.
                c.Post(P + "btnExport", "Exportar a Excel");
                Assert.Equal("application/vnd.ms-excel", c.TipoContenido);
                Assert.Contains(fila, c.Html);

                c.Get("ReporteFacturasElectronicasAnuladas.aspx");
                // The voided electronic report filtered by number shows r3 with its reason.
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxNumeroFactura", r3.ToString());
                Assert.Contains(Fila(fe, r3, e.Fecha + " 09:00:00", "DOC-" + fe, "10000.000", "Duplicada " + e.Sufijo), c.Html);
            }
        }

        [Fact]
        public void W36_VentasCanastillaPorIslasComprobanteYCopiaDelRecibo()
        {
            Equipo e = CrearEquipo();
            CrearEquipo(); // another island for the island filter to leave out
            // A random nine-digit receipt identifies this shop sale in every report below.
            int recibo = new Random().Next(100000000, 999999999);
            // The shop sale is stamped 10:00 of the test day, in a shift that began at 06:00, on
            // this test's island, with one taxed and one untaxed line paid in cash.
            new VentaBL().insertarVentaCanastilla(new VentaCanastilla
            {
                idEstacion = 1, recibo = recibo, fechaVenta = e.Dia.AddHours(10), idIslero = e.IdIslero, fechaInicioTurno = e.Dia.AddHours(6), numeroIslaLocal = e.Isla,
                valorBruto = 10000m, impuesto = 1900m, valorNeto = 13900m,
                detalleVentaCanastilla = new List<DetalleVentaCanastilla> {
                    new DetalleVentaCanastilla { idProductoCanastilla = 1, nombreProducto = "Aceite " + e.Sufijo, cantidad = 1, precioUnitario = 11900m, impuesto = 1900m, total = 11900m },
                    new DetalleVentaCanastilla { idProductoCanastilla = 1, nombreProducto = "Agua " + e.Sufijo, cantidad = 2, precioUnitario = 1000m, impuesto = 0m, total = 2000m } },
                pagosVenta = new List<PagoVenta> { new PagoVenta { idFormaPago = "EFECT", valor = 13900m } }
            });
            // This page names its date boxes TextBoxFechaInicial and TextBoxFechaFinal.
            string[] dia = { P + "TextBoxFechaInicial", e.Fecha + " 00:00:00", P + "TextBoxFechaFinal", e.Fecha + " 23:59:59" };
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                c.HabilitarModulo("CANAS");
                c.Get("MenuReportes.aspx");
                Assert.Contains("href=\"ReporteVentasCanastillaFechas.aspx\"", c.Html);
                c.Get("ReporteVentasCanastillaFechas.aspx");
                // Start and end are swapped on purpose so the page shows its validation message.
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxFechaInicial", e.Fecha + " 23:59:59", P + "TextBoxFechaFinal", e.Fecha + " 00:00:00");
                Assert.Equal("La fecha inicial debe ser inferior a la final", c.Texto("ErrorMsg"));

                // Only this test's island checked (a checked box sends its value), then only another island.
                MatchCollection cajas = Regex.Matches(c.Html, "name=\"([^\"]*IslasList\\$\\d+)\"[^>]*value=\"(\\d+)\"[^>]*/><label[^>]*>(\\d+)</label>");
                // Two islands were just created, so the list has at least two boxes.
                Assert.True(cajas.Count > 1);
                List<string> mia = new List<string>(dia), otra = new List<string>(dia);
                bool marcada = false;
                foreach (Match m in cajas)
                {
                    // esMia matches the box's label to this island; marcar is true only for the
                    // first box that is not this island.
                    bool esMia = m.Groups[3].Value == e.Isla.ToString(), marcar = !esMia && !marcada;
                    marcada |= marcar;
                    // A box left unchecked is paired with null, while the checked one sends its
                    // value.
                    mia.AddRange(new[] { m.Groups[1].Value, esMia ? m.Groups[2].Value : null });
                    otra.AddRange(new[] { m.Groups[1].Value, marcar ? m.Groups[2].Value : null });
                }
                c.PostBack(P + "LinkButtonConsultar", mia.ToArray());
                // Cells: receipt, sale time, island, attendant full name, shift start, then the
                // sale's amounts.
                Assert.Contains(Fila(recibo, e.Fecha + " 10:00:00", e.Isla, "Luz Mora", e.Fecha + " 06:00:00", "10000.000", "0.000", "1900.000", "13900.000"), c.Html);
                c.PostBack(P + "LinkButtonConsultar", otra.ToArray());
                // With only another island checked, this sale is filtered out and the page reports
                // no results.
                Assert.Equal("No se han encontrado resultados para su consulta", c.Texto("ErrorMsg"));

                c.Get("ReporteComprobanteDiarioVentasCanasta.aspx");
                c.PostBack(P + "LinkButtonConsultar", P + "TexBoxFechaIni", e.Fecha + " 00:00:00", P + "TexBoxFechaFin", e.Fecha + " 23:59:59");
                Assert.Contains("<th>Fecha inicio</th><td>" + e.Fecha + " 00:00:00</td>", c.Html);
                // Row of count, first and last receipt; with one sale both are this receipt.
                Assert.Contains(Fila(1, recibo, recibo), c.Html);
                Assert.Contains(Fila("Agua " + e.Sufijo, 2, "2000.000"), c.Html);
                Assert.Contains(Fila("Efectivo", "13900.000"), c.Html);
                Assert.Contains(Fila("10000.000", "1900.000", "11900.000"), c.Html);
                Assert.Contains(Fila("Agua " + e.Sufijo, "2000.000"), c.Html);
                // The taxed product is not listed in this two-cell form, unlike the untaxed one.
                Assert.DoesNotContain(Fila("Aceite " + e.Sufijo, "11900.000"), c.Html);

                // Copy of the receipt from the sale's page.
                c.Get("VentasCanastilla.aspx");
                c.PostBack(P + "LinkButtonConsultarPorRecibo", P + "TextBoxRecibo", recibo.ToString());
                // The grid's Select$0 argument picks the first row of the receipt search.
                c.PostBack(P + "GridViewVentasCanastilla", "__EVENTARGUMENT", "Select$0");
                // The copy button sends the browser to the receipt copy page, checked by URL
                // below.
                c.PostBack(P + "LinkButtonCopiaRecibo");
                Assert.EndsWith("/ReporteCopiaReciboVentaCanastilla.aspx", c.Url.AbsolutePath);
                Assert.Contains(Fila("", recibo, e.Fecha + " 10:00:00"), c.Html);
                Assert.Contains(Fila("Aceite " + e.Sufijo, 1, "11900.000", "1900.000", "11900.000"), c.Html);
                Assert.Contains(Fila("Efectivo", "13900.000"), c.Html);
            }
        }
        [Fact]
        public void W37_MovimientosDeLaCuentaYVentasDeFlotaPorClienteYDeTodos()
        {
            Equipo e = CrearEquipo();
            // Client, account and plate carry the suffix so the fleet reports can be matched to
            // this test.
            string cliente = "Flota " + e.Sufijo, cuenta = "Cuenta " + e.Sufijo, placa = "F" + e.Sufijo.Substring(0, 5);
            int idCliente = new ClienteEDSBL().InsertarClienteEDS(new ClienteEDS { IdPropietarioEDS = 1, Nombre = cliente, NIT = e.Sufijo, Activo = true },
                new LogOperacion { IdEstacion = 1, IdUsuario = 1 });
            // A prepaid account opened with 50000; that opening shows as the APERT movement.
            int idCuenta = new CuentaClienteEDSBL().InsertarCuentaClienteEDS(new CuentaClienteEDS { IdClienteEDS = idCliente, Nombre = cuenta, IdTipoCuentaCliente = "PREPA",
                IdNivelPrecio = 1, SaldoActual = 50000m, FechaCreacion = DateTime.Today, FechaFinalizacion = DateTime.Today.AddYears(1), Activo = true });
            // The vehicle with this plate is tied to the client and account, which makes its sales
            // chargeable to the account.
            Assert.True(new VehiculoBL().InsertarVehiculoExtendido(new Vehiculo { IdPropietarioEDS = 1, Placa = placa, IdClienteEDS = idCliente, IdCuentaCliente = idCuenta, Activo = true },
                new List<Identificador>(), new RestriccionVehiculo()));
            // The recharge takes the balance from 50000 to 70000.
            Assert.True(new CuentaClienteEDSBL().InsertarSaldoCuentaClienteEDS(idCuenta, 20000m, "Recarga " + e.Sufijo, 1));
            // Five minutes in the past because fleet movements are stamped with the current time,
            // not the sale day.
            DateTime fin = DateTime.Now.AddMinutes(-5);
            // Two cash sales with the fleet plate: 3 and 1.5 gallons.
            int credito = Vender(e, fin, 30000m, 10000m, placa), contado = Vender(e, fin, 15000m, 10000m, placa);
            // Converting the first sale charges 30000 to the account: 70000 - 30000 = 40000, the
            // balance the VENTA row shows.
            Assert.Equal("OK", new VentaBL().ConvertirVentaEfectivoACredito(1, credito, placa, 1500));
            // Window from an hour before the sales to an hour after now, so both the sales and the
            // account movements fall inside it.
            string[] horas = { P + "TexBoxFechaIni", fin.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss"), P + "TexBoxFechaFin", DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss") };
            // Expected fleet row; the 3.000 volume is 30000 at 10000 a gallon.
            string venta = Fila(cliente, cuenta, placa, "EDS Principal", credito, fin.ToString("yyyy-MM-dd HH:mm:ss"), e.Posicion, "Gasolina Corriente", "10000.000", "3.000", "30000.000");
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                c.HabilitarModulo("FLOTL");
                c.Get("MenuReportes.aspx");
                Assert.Contains("href=\"ReporteDetalleMovimientoSaldoCuentaCliente.aspx\"", c.Html);
                c.Get("ReporteDetalleMovimientoSaldoCuentaCliente.aspx");
                // Choosing the client posts back and fills the account list checked next.
                c.PostBack(P + "DropDownListClienteEDS", P + "DropDownListClienteEDS", idCliente.ToString());
                Assert.Contains("<option value=\"" + idCuenta + "\">" + cuenta + "</option>", c.Html);
                c.PostBack(P + "LinkButtonConsultar", P + "DropDownListCuentaClienteEDS", idCuenta.ToString(),
                    P + "TexBoxFechaInicial", horas[1], P + "TexBoxFechaFinal", horas[3]);
                Assert.Contains("<th>Cuenta</th><td>" + cuenta + "</td>", c.Html);
                // Each movement row: type, amount, balance after it, description.
                Assert.Contains("<td>APERT</td><td>50000.000</td><td>50000.000</td><td>Saldo inicial</td>", c.Html);
                Assert.Contains("<td>RECAR</td><td>20000.000</td><td>70000.000</td><td>Recarga " + e.Sufijo + "</td><td></td><td></td><td></td><td>admin</td>", c.Html);
                Assert.Contains("<td>VENTA</td><td>-30000.000</td><td>40000.000</td><td>Venta de contado pasada a credito</td><td>EDS Principal</td><td>"
                    + credito + "</td><td>" + placa + "</td>", c.Html);

                // Only the sale charged to the account is a fleet sale, not the cash one with the same plate.
                c.Get("ReporteVentasCombustibleFlota.aspx");
                // Choosing the client fills the plate list with its vehicles.
                c.PostBack(P + "ComboBoxClienteEDS", P + "ComboBoxClienteEDS", idCliente.ToString());
                Assert.Contains("<option value=\"" + placa + "\">" + placa + "</option>", c.Html);
                c.PostBack(P + "LinkButtonConsultar", P + "ComboBoxPlaca", placa, horas[0], horas[1], horas[2], horas[3]);
                Assert.Contains("<th>Cliente</th><td>" + cliente + "</td>", c.Html);
                Assert.Contains(venta, c.Html);
                Assert.DoesNotContain(Fila(cliente, cuenta, placa, "EDS Principal", contado), c.Html);
                // "-2" picks every client; the sale must still be listed.
                c.PostBack(P + "ComboBoxClienteEDS", P + "ComboBoxClienteEDS", "-2");
                c.PostBack(P + "LinkButtonConsultar", P + "ComboBoxPlaca", "Todas", horas[0], horas[1], horas[2], horas[3]);
                Assert.Contains("<th>Fecha inicio</th>", c.Html);
                Assert.Contains(venta, c.Html);
                // A range in 2000 holds no fleet sales, so only the no-results message is shown.
                c.PostBack(P + "LinkButtonConsultar", P + "ComboBoxPlaca", "Todas", P + "TexBoxFechaIni", "2000-01-01 00:00:00", P + "TexBoxFechaFin", "2000-01-02 00:00:00");
                Assert.Equal("No se han encontrado resultados para su consulta", c.Texto("LabelMensaje"));
            }
        }

        [Fact]
        public void W38_TablaDeAforoConciliacionCalibracionesYProximosServicios()
        {
            Equipo e = CrearEquipo();
            // Strapping table for the tank: heights 0 to 300 in steps of 10, volume ten times the
            // height, so 100 gives 1000 and 260 gives 2600.
            DataTable aforo = new DataTable();
            aforo.Columns.Add("Altura", typeof(decimal));
            aforo.Columns.Add("Volumen", typeof(decimal));
            aforo.Columns.Add("FechaIngreso", typeof(DateTime));
            for (int altura = 0; altura <= 300; altura += 10)
                aforo.Rows.Add(altura, altura * 10, DateTime.Now);
            Assert.True(new TanqueBL().InsertarAforoTanque(e.IdTanque, aforo));
            EstacionBL estacion = new EstacionBL();
            // A reading of 100 two hours before the day starts gives the 1000 the day opens with.
            Assert.True(estacion.insertarAlturaTanque(e.IdTanque, e.Dia.AddHours(-2), 100m, 5m, 1, "USUARIO"));
            // The 23:00 reading of 260 gives the 2600 measured at the close of the day.
            Assert.True(estacion.insertarAlturaTanque(e.IdTanque, e.Dia.AddHours(23), 260m, 5m, 1, "USUARIO"));
            // The discharge, found through TanqueVR, raises the volume from 1000 to 3000: 2000
            // unloaded.
            Assert.True(estacion.insertarDescargueTanqueVeederRoot(new MensajeVeederRootDescargueTanque { idEstacion = 1, numeroTanqueVeederRoot = e.TanqueVR,
                fechaInicial = e.Dia.AddHours(8), fechaFinal = e.Dia.AddHours(8.5), volumenInicial = 1000m, volumenFinal = 3000m }));
            // 3000 at a price of 10 is 300 gallons sold from this tank.
            Vender(e, e.Dia.AddHours(12), 3000m, 10m);
            TanqueBL tanques = new TanqueBL();
            // A calibration returns 20 to the tank; a transfer takes 100 out of it.
            tanques.InsertarMovimientoTanque(new MovimientoTanque { IdEstacion = 1, IdTanque = e.IdTanque, IdTipoMovimientoTanque = 1, IdUsuario = 1, TipoUsuario = "USUARIO",
                Volumen = 20m, Comentario = "Serafin " + e.Sufijo, FechaMovimiento = e.Dia.AddHours(13) });
            tanques.InsertarMovimientoTanque(new MovimientoTanque { IdEstacion = 1, IdTanque = e.IdTanque, IdTipoMovimientoTanque = 2, IdUsuario = 1, TipoUsuario = "USUARIO",
                Volumen = 100m, Comentario = "Traslado " + e.Sufijo, FechaMovimiento = e.Dia.AddHours(14) });
            // This page takes dates without times.
            string[] dia = { P + "TextBoxFechaInicial", e.Fecha, P + "TextBoxFechaFinal", e.Fecha };
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                c.HabilitarModulo("INVCO");
                Assert.Contains("href=\"MenuReportes.aspx\"", c.Html);
                c.Get("MenuReportes.aspx");
                foreach (string pagina in new[] { "ReporteConciliacionInventarioCombustible", "ReporteTablaAforo", "ReporteCalibraciones", "ReporteProximosServiciosDispensadores" })
                    Assert.Contains("href=\"" + pagina + ".aspx\"", c.Html);

                c.Get("ReporteTablaAforo.aspx");
                c.PostBack(P + "LinkButtonConsultar", P + "DropDownListTanque", e.IdTanque.ToString());
                // Table rows read back as height and volume.
                Assert.Contains(Fila("100.000", "1000.000"), c.Html);
                Assert.Contains(Fila("300.000", "3000.000"), c.Html);

                // Day: 1000 measured before it, +2000 unloaded, -300 sold, +20 -100 moved: 2620 expected, 2600 measured.
                c.Get("ReporteConciliacionInventarioCombustible.aspx");
                c.PostBack(P + "LinkButtonConsultar", P + "DropDownListTanque", e.IdTanque.ToString(), dia[0], dia[1], dia[2], dia[3]);
                Assert.Contains("<th>Fecha final</th><td>" + e.Fecha + " 23:59:59</td>", c.Html);
                // Net movements are +20 - 100 = -80; 2620 expected, 2600 measured gives -20, and
                // -6.67 equals -20 over the 300 sold, times 100.
                Assert.Contains(Fila(e.Fecha + " 00:00:00", "1000.000", "2000.000", "300.000", "-80.000", "2620.000", "2600.000", "-20.000", "-6.67"), c.Html);

                c.Get("ReporteCalibraciones.aspx");
                c.PostBack(P + "LinkButtonConsultar", dia);
                // Only the type 1 movement is listed as a calibration; the type 2 transfer is not.
                Assert.Contains("<td>" + e.Fecha + " 13:00:00</td><td>", c.Html);
                Assert.Contains("<td>Gasolina Corriente</td><td>20.000</td><td>Serafin " + e.Sufijo + "</td><td>admin</td>", c.Html);
                Assert.DoesNotContain("Traslado " + e.Sufijo, c.Html);

                // 10000 to the next service, 300 sold: 9700 left, a yellow light.
                c.Get("ReporteProximosServiciosDispensadores.aspx");
                // Within a single row (the pattern stops at </tr>): dispenser number, 10000 to the
                // next service, 300 sold, then 9,700.00 and the yellow image.
                Assert.Matches("(?s)<td>" + e.Dispensador + "</td><td>10000\\.000</td><td>300\\.000</td><td>(?:(?!</tr>).)*9,700\\.00(?:(?!</tr>).)*Images/ProximoServicioAmarillo\\.png", c.Html);
                // The image the row points to is also served.
                c.Get("Images/ProximoServicioAmarillo.png");
                Assert.Equal(System.Net.HttpStatusCode.OK, c.Status);
            }
        }

        [Fact]
        public void MenuReportes_ElRolDelUsuarioDecideSusEnlaces()
        {
            string sufijo = Guid.NewGuid().ToString("N").Substring(0, 8);
            // A role for station 1 that receives only resource 10 and its 'Mantenimiento
            // Dispensadores' sub-resource.
            int idRol = new RolEstacionBL().InsertarRolEstacion(new RolEstacion { IdEstacion = 1, NombreRol = "Reportes " + sufijo, Activo = true });
            RecursosRolEstacionBL recursos = new RecursosRolEstacionBL();
            recursos.InsertarRecursoRolEstacion(new RecursosRolEstacion { IdRol = idRol, IdRecurso = 10, Activo = true });
            int idSubRecurso = Convert.ToInt32(Conexion.Escalar("SELECT IdSubRecurso FROM SubRecurso WHERE IdRecurso = 10 AND NombreSubRecurso = 'Mantenimiento Dispensadores'"));
            recursos.InsertarSubRecursoRolEstacion(new SubRecursosRolEstacion { IdRol = idRol, IdSubRecurso = idSubRecurso, Activo = true });
            // A user of that role with a suffixed login, so each run creates a new one.
            Assert.True(new UsuarioBL().InsertarUsuario(new Usuario { usuario = "r" + sufijo, Clave = "clave1", Nombre = "Rita", Apellido = "Paz", Activo = true,
                IdPropietarioEDS = 1, IdRolUsuario = "PERS", IdRolEstacion = idRol }, 1) > 0);
            using (WebClient c = new WebClient())
            {
                // Logs in as the new user instead of the administrator.
                c.Ingresar("r" + sufijo, "clave1");
                c.Get("MenuReportes.aspx");
                // Links are checked by control id: the dispenser next-service report is shown,
                // calibrations and electronic readings are hidden, and the
                // ReporteVentasMercadoPago link is shown.
                Assert.Contains("id=\"ctl00_ContentPlaceHolder1_ReporteProximosServiciosDispensadores\"", c.Html);
                Assert.DoesNotContain("id=\"ctl00_ContentPlaceHolder1_ReporteCalibraciones\"", c.Html);
                Assert.DoesNotContain("id=\"ctl00_ContentPlaceHolder1_ReporteLecturasElectronicas\"", c.Html);
                Assert.Contains("id=\"ctl00_ContentPlaceHolder1_ReporteVentasMercadoPago\"", c.Html);
            }
        }
    }
}
