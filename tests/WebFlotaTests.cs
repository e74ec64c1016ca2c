/*
 * Drives the fleet pages of the served web app through WebClient, posting forms as a browser
 * would. Each test then cross-checks what was stored through the business-layer classes or through
 * direct SQL via Conexion. CrearCliente, CrearCuenta and CrearVehiculo insert setup records
 * straight through the business layer whenever a page flow is not the subject of the test.
 * Seleccionar and Casilla scan the current HTML for grid row indexes and checkbox field names, so
 * that later posts reproduce clicks and checked boxes. Entrar must run first in each test, because
 * it opens the session and enables the module the pages depend on.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Encripcion;
using Entidades;
using IOTControl;
using IOTData;
using Wrapper.OpenXml;
using Xunit;
using static IOT.Tests.WebClient;

namespace IOT.Tests
{
    /// <summary>
    /// W14-W17 (flota local) against the served app as the administrator of station 1, with the FLOTL
    /// module enabled on the station modules page: clients, accounts and top-ups, discounts, vehicles
    /// with identifiers and restrictions, and what the local (SKY) credit then authorizes. Every test
    /// makes its own clients, accounts and plates.
    /// </summary>
    public class WebFlotaTests
    {
        /// <summary>
        /// Prefix that the content placeholder gives to every control name; a posted field or event
        /// target is this prefix followed by the control ID, for example P + "TextBoxNombre".
        /// </summary>
        private const string P = "ctl00$ContentPlaceHolder1$";

        /// <summary>
        /// Logs in, enables the FLOTL module and asserts that the clients menu link is now
        /// rendered; every page test depends on that module being on.
        /// </summary>
        private static WebClient Entrar()
        {
            WebClient c = new WebClient();
            c.Ingresar();
            c.HabilitarModulo("FLOTL");
            Assert.Contains("href=\"MenuClientes.aspx\"", c.Html);
            return c;
        }

        /// <summary>Posts the grid's command (Select) for the row that shows texto in a cell.</summary>
        private static void Seleccionar(WebClient c, string grid, string texto, string comando = "Select")
        {
            // The tempered pattern (?:(?!</tr>).)*? keeps the match inside a single table row.
            // That row must contain a cell that is exactly texto, followed later by comando$N, and
            // N is captured. Singleline lets the dot cross line breaks. With a row containing
            // <td>Buses</td> and a link to Select$0, the post sends __EVENTARGUMENT Select$0 with
            // the grid as target. The lazy quantifiers pick the first matching row.
            Match fila = Regex.Match(c.Html, "<tr>(?:(?!</tr>).)*?<td>" + Regex.Escape(texto) + "</td>(?:(?!</tr>).)*?" + comando + "\\$(\\d+)", RegexOptions.Singleline);
            Assert.True(fila.Success, texto + " no esta en " + grid);
            c.PostBack(P + grid, "__EVENTARGUMENT", comando + "$" + fila.Groups[1].Value);
        }

        /// <summary>
        /// NIT is set to the name itself, so a unique name also gives a unique NIT and avoids the
        /// duplicate-NIT rule checked in the last test. Returns the id produced by the insert.
        /// </summary>
        private static int CrearCliente(string nombre)
        {
            return new ClienteEDSBL().InsertarClienteEDS(new ClienteEDS { IdPropietarioEDS = 1, Nombre = nombre, NIT = nombre, Direccion = "Calle 1",
                Telefono = "3000000000", Contacto = "Luis", Email = "luis@flota.co", Activo = true }, new LogOperacion { IdEstacion = 1, IdUsuario = 1 });
        }

        /// <summary>
        /// Creates a prepaid (PREPA) account at price level 1 that is active from today for one
        /// year, with the given opening balance.
        /// </summary>
        private static int CrearCuenta(int idCliente, string nombre, decimal saldo)
        {
            return new CuentaClienteEDSBL().InsertarCuentaClienteEDS(new CuentaClienteEDS { IdClienteEDS = idCliente, Nombre = nombre, IdTipoCuentaCliente = "PREPA",
                IdNivelPrecio = 1, SaldoActual = saldo, FechaCreacion = DateTime.Today, FechaFinalizacion = DateTime.Today.AddYears(1), Activo = true });
        }

        /// <summary>
        /// Inserts an active vehicle with no identifiers and a restriction of one visit per day at
        /// station 1; the insert must report success.
        /// </summary>
        private static void CrearVehiculo(int idCliente, int idCuenta, string placa)
        {
            Assert.True(new VehiculoBL().InsertarVehiculoExtendido(new Vehiculo { IdPropietarioEDS = 1, Placa = placa, IdClienteEDS = idCliente, IdCuentaCliente = idCuenta, Activo = true },
                new System.Collections.Generic.List<Identificador>(), new RestriccionVehiculo { Activa = true, VisitasDia = 1,
                    RestriccionesEstacion = { new RestriccionEstacion { IdEstacion = 1 } } }));
        }

        /// <summary>The name of the CheckBoxList box with that value (a browser sends the value when it is checked).</summary>
        private static string Casilla(WebClient c, string lista, string valor)
        {
            // Pulls the name attribute of the checkbox whose value attribute equals valor. The
            // name must appear before the value inside the tag. A failed match yields an empty
            // string, because Groups[1].Value of an unsuccessful Match is empty. The name is then
            // posted with the value, as a browser posts a checked box.
            return Regex.Match(c.Html, "name=\"(" + Regex.Escape(P + lista) + "\\$\\d+)\"[^>]*value=\"" + Regex.Escape(valor) + "\"").Groups[1].Value;
        }

        /// <summary>
        /// Creating a client through the page, rejecting a duplicate name, filtering, editing the
        /// telephone and exporting the list.
        /// </summary>
        [Fact]
        public void Clientes_AdicionarListarYActualizar()
        {
            string nombre = Unico("Transportes ");
            string nit = Unico("9");
            using (WebClient c = Entrar())
            {
                c.Get("MenuClientes.aspx");
                Assert.Contains("href=\"ClientesEDS.aspx\"", c.Html);
                c.Get("ClientesEDS.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                Assert.EndsWith("/InsertarClienteEDS.aspx", c.Url.AbsolutePath);
                string[] campos = { P + "TextBoxNombre", nombre, P + "TextBoxNit", nit, P + "TextBoxDireccion", "Calle 5 # 10-20", P + "TextBoxTelefono", "3001234567",
                    P + "TextBoxContacto", "Ana", P + "TextBoxEmail", "ana@flota.co", P + "DropDownListActivo", "True" };
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.StartsWith("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                // Reposting the identical fields must fail on the name that was just created.
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.Equal("Nombre ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));

                c.Get("ClientesEDS.aspx");
                c.PostBack(P + "LinkButtonFiltrar", P + "TextBoxFiltroNombre", nombre);
                Assert.Contains("<td>" + nit + "</td>", c.Html);
                Seleccionar(c, "GridViewClientesEDS", nombre);
                Assert.EndsWith("/ActualizarClienteEDS.aspx", c.Url.AbsolutePath);
                // The update page names the field TextBoxNIT, while the insert page posts
                // TextBoxNit; the keys must match each page's control IDs exactly.
                Assert.Equal(nit, WebClient.CamposFormulario(c.Html)[P + "TextBoxNIT"]);
                // The post names only the telephone field; the assertion that follows expects the
                // save to succeed with that field changed.
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxTelefono", "6015550000");
                Assert.StartsWith("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));

                c.Get("ClientesEDS.aspx");
                c.PostBack(P + "LinkButtonFiltrar", P + "TextBoxFiltroNombre", nombre);
                Assert.Contains("<td>6015550000</td>", c.Html);
                // The export is served with an Excel content type, but its body is read as text
                // here, so the client name must appear in the returned markup.
                c.PostBack(P + "LinkButtonExportarExcel", P + "TextBoxFiltroNombre", nombre);
                Assert.Equal("application/vnd.ms-excel", c.TipoContenido);
                Assert.Contains(nombre, c.Html);
            }
        }

        /// <summary>
        /// An account is created and edited through the pages, then topped up, and both the page
        /// and the database must show the new balance and a recorded movement.
        /// </summary>
        [Fact]
        public void Cuentas_AdicionarActualizarYRecargarSaldo()
        {
            int idCliente = CrearCliente(Unico("Cliente cuentas "));
            int idCuenta;
            using (WebClient c = Entrar())
            {
                c.Get("CuentasClienteEDS.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                Assert.EndsWith("/InsertarCuentaClienteEDS.aspx", c.Url.AbsolutePath);
                string[] campos = { P + "DropDownListClienteEDS", idCliente.ToString(), P + "TextBoxNombre", "Buses", P + "DropDownListTipoCuentaCliente", "PREPA",
                    P + "DropDownListNivelPrecio", "1", P + "TextBoxCupoApertura", "0", P + "TextBoxSaldoActual", "100000",
                    P + "TextBoxFechaCreacion", DateTime.Today.ToString("yyyy-MM-dd"), P + "TextBoxFechaFinalizacion", DateTime.Today.AddYears(1).ToString("yyyy-MM-dd"),
                    P + "TextBoxCentroCosto", "CC-1", P + "DropDownListActivo", "True" };
                c.PostBack(P + "LinkButtonConfirmar", campos);
                // The new id is taken from the success message; if the message differs, the match
                // is empty and int.Parse throws, failing the test at this point.
                idCuenta = int.Parse(Regex.Match(c.Texto("LabelMensaje"), "Actividad ejecutada exitosamente. Identificación del registro: (\\d+)").Groups[1].Value);
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.Equal("Nombre categoría ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));

                c.Get("CuentasClienteEDS.aspx");
                // Posting the drop-down as its own event target with the chosen value reproduces
                // an auto-postback selection, which reloads the grid for that client.
                c.PostBack(P + "DropDownListClienteEDS", P + "DropDownListClienteEDS", idCliente.ToString());
                Assert.Contains("<td>100000</td>", c.Html);
                Seleccionar(c, "GridViewCuentasClienteEDS", "Buses");
                Assert.EndsWith("/ActualizarCuentaClienteEDS.aspx", c.Url.AbsolutePath);
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxNombre", "Buses urbanos");
                // The update message ends in the form "ID: n", unlike the insert message, which
                // uses a longer wording.
                Assert.Equal("Actividad ejecutada exitosamente. ID: " + idCuenta, c.Texto("LabelMensaje"));

                // Top-up: the balance shown grows by the amount, and the movement is recorded.
                c.Get("MenuClientes.aspx");
                Assert.Contains("href=\"InsertarSaldoCuentaClienteEDS.aspx\"", c.Html);
                c.Get("InsertarSaldoCuentaClienteEDS.aspx");
                c.PostBack(P + "DropDownListClienteEDS", P + "DropDownListClienteEDS", idCliente.ToString());
                Assert.Contains(">Buses urbanos</option>", c.Html);
                c.PostBack(P + "DropDownListCuentaClienteEDS", P + "DropDownListCuentaClienteEDS", idCuenta.ToString());
                // Every non-digit is stripped before the comparison, so a displayed balance such
                // as 100.000,00 becomes 10000000 and still starts with 100000, whatever number
                // format the page uses.
                Assert.StartsWith("100000", Regex.Replace(WebClient.CamposFormulario(c.Html)[P + "TextBoxSaldoActual"], "\\D", ""));
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxAdicionSaldo", "50000", P + "TextBoxObservacion", "Recarga de prueba");
                Assert.Equal("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                // Client and account are selected again so that the form reloads the balance after
                // the top-up.
                c.PostBack(P + "DropDownListClienteEDS", P + "DropDownListClienteEDS", idCliente.ToString());
                c.PostBack(P + "DropDownListCuentaClienteEDS", P + "DropDownListCuentaClienteEDS", idCuenta.ToString());
                Assert.StartsWith("150000", Regex.Replace(WebClient.CamposFormulario(c.Html)[P + "TextBoxSaldoActual"], "\\D", ""));
            }
            // 100000 opening plus the 50000 top-up gives 150000 in the stored account.
            Assert.Equal(150000m, new CuentaClienteEDSBL().TraerCuentaClienteEDS(idCuenta).SaldoActual);
            // The newest movement of the account must be a RECAR of 50000 leaving 150000, with the
            // observation and user 1; the amounts are compared in their three-decimal text form.
            Assert.Equal("RECAR 50000.000 150000.000 Recarga de prueba 1", Conexion.Escalar("SELECT CONCAT_WS(' ', IdTipoMovimiento, Valor, Saldo, Observacion, IdUsuario) "
                + "FROM MovimientoSaldoCuenta WHERE IdCuentaClienteEDS = @c ORDER BY IdMovimientoSaldoCuenta DESC LIMIT 1", "@c", idCuenta));
        }

        /// <summary>
        /// A percentage discount is created, changed to a money amount, and then checked in the
        /// grid.
        /// </summary>
        [Fact]
        public void Descuentos_AdicionarListarYActualizar()
        {
            int idCliente = CrearCliente(Unico("Cliente descuentos "));
            using (WebClient c = Entrar())
            {
                c.Get("DescuentosClienteEDS.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                Assert.EndsWith("/InsertarDescuentoClienteEDS.aspx", c.Url.AbsolutePath);
                // A 10 percent discount, valid for six months, for the new client.
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListClienteEDS", idCliente.ToString(), P + "RadioButtonListEsPorcentaje", "True",
                    P + "TextBoxValor", "10", P + "TextBoxFechaFinalizacion", DateTime.Today.AddMonths(6).ToString("yyyy-MM-dd"), P + "DropDownListActivo", "True");
                string id = Regex.Match(c.Texto("LabelMensaje"), "Actividad ejecutada exitosamente. Identificación del registro: (\\d+)").Groups[1].Value;

                c.Get("DescuentosClienteEDS.aspx");
                c.PostBack(P + "ComboBoxClienteEDS", P + "ComboBoxClienteEDS", idCliente.ToString());
                Assert.Contains("<td>10%</td><td>Porcentaje</td>", c.Html);
                // The grid row is found by the discount id shown in one of its cells.
                Seleccionar(c, "GridViewDescuentosClienteEDS", id);
                Assert.EndsWith("/ActualizarDescuentoClienteEDS.aspx", c.Url.AbsolutePath);
                c.PostBack(P + "LinkButtonConfirmar", P + "RadioButtonListEsPorcentaje", "False", P + "TextBoxValor", "5000");
                Assert.Equal("Actividad ejecutada exitosamente. ID: " + id, c.Texto("LabelMensaje"));

                c.Get("DescuentosClienteEDS.aspx");
                c.PostBack(P + "ComboBoxClienteEDS", P + "ComboBoxClienteEDS", idCliente.ToString());
                // The amount cell may be formatted as 5000, 5.000 or 5,000 with surrounding text
                // such as a currency sign, and the row must show the type Dinero.
                Assert.Matches("<td>" + id + "</td><td>[^<]*5[.,]?000[^<]*</td><td>Dinero</td>", c.Html);
            }
        }

        /// <summary>
        /// Covers creating vehicles with identifiers and restrictions, refusing a repeated plate,
        /// editing, and then authorizing a sale on the account through the credit layer.
        /// </summary>
        [Fact]
        public void Vehiculo_ConIdentificadoresYRestricciones_LoAutorizaElCreditoLocal()
        {
            string cliente = Unico("Flota ");
            int idCliente = CrearCliente(cliente);
            // The account starts at zero, so the 80000 posted below is the whole balance that the
            // credit check can authorize.
            int idCuenta = CrearCuenta(idCliente, "Camiones", 0m);
            // Only the first six characters of the unique value are kept as the plate.
            string placa = Unico("V").Substring(0, 6);
            string banda = Unico("BANDA-");
            using (WebClient c = Entrar())
            {
                c.Get("InsertarSaldoCuentaClienteEDS.aspx");
                c.PostBack(P + "DropDownListClienteEDS", P + "DropDownListClienteEDS", idCliente.ToString());
                c.PostBack(P + "DropDownListCuentaClienteEDS", P + "DropDownListCuentaClienteEDS", idCuenta.ToString());
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxAdicionSaldo", "80000", P + "TextBoxObservacion", "Saldo inicial");

                c.Get("Vehiculos.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                Assert.EndsWith("/InsertarVehiculo.aspx", c.Url.AbsolutePath);
                c.PostBack(P + "DropDownListClienteEDS", P + "DropDownListClienteEDS", idCliente.ToString());
                c.PostBack(P + "DropDownListTipoIdentificador", P + "DropDownListTipoIdentificador", "BANDA");
                c.PostBack(P + "LinkButtonAdicionarIdentificador", P + "TextBoxIdentificador", banda);
                c.PostBack(P + "DropDownListTipoIdentificador", P + "DropDownListTipoIdentificador", "PLACA");
                // The PLACA identifier is added with no text in the identifier box; the update
                // page later lists it under the vehicle's plate, and there it is removed.
                c.PostBack(P + "LinkButtonAdicionarIdentificador");
                Assert.Contains("<td>" + banda + "</td>", c.Html);
                // Restriction day 2 and station 1 are sent as checked boxes, using the field names
                // Casilla reads from the form that is currently rendered.
                string[] campos = { P + "DropDownListCuentaClienteEDS", idCuenta.ToString(), P + "TextBoxPlaca", placa, P + "DropDownListTipoVehiculo", "CAMIO",
                    P + "DropDownListPropietario", "0", P + "DropDownListActivo", "True", P + "DropDownListDescuentoClienteEDS", "0",
                    P + "TextBoxVisitasDia", "2", P + "TextBoxVisitasSemana", "14", P + "TextBoxVisitasMes", "56", P + "RadioButtonListPorVolumen", "False",
                    P + "TextBoxValorVisita", "100000", P + "TextBoxValorSemana", "700000", P + "TextBoxValorMes", "2800000",
                    Casilla(c, "CheckBoxListRestriccionDia", "2"), "2", Casilla(c, "CheckBoxListRestriccionEstacion", "1"), "1" };
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.Equal("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                // A second vehicle of the same visit, with no identifiers.
                string placa2 = Unico("W").Substring(0, 6);
                c.PostBack(P + "DropDownListClienteEDS", P + "DropDownListClienteEDS", idCliente.ToString());
                // Every field is reused except the plate, which is swapped for placa2.
                c.PostBack(P + "LinkButtonConfirmar", campos.Select(x => x == placa ? placa2 : x).ToArray());
                Assert.Equal("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                // The second vehicle must exist exactly once under its plate.
                Assert.Equal(1, Convert.ToInt32(Conexion.Escalar("SELECT COUNT(*) FROM Vehiculo WHERE Placa = @p", "@p", placa2)));
                // The same plate again is refused.
                c.PostBack(P + "DropDownListClienteEDS", P + "DropDownListClienteEDS", idCliente.ToString());
                c.PostBack(P + "DropDownListTipoIdentificador", P + "DropDownListTipoIdentificador", "PLACA");
                c.PostBack(P + "LinkButtonAdicionarIdentificador");
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.Equal("Ocurrió un error al ejecutar la actividad.", c.Texto("LabelMensaje"));

                c.Get("Vehiculos.aspx");
                // Controls inside the tab panel carry the extra TabPanelCuenta$ segment in their
                // names.
                c.PostBack(P + "TabPanelCuenta$DropDownListClienteEDS", P + "TabPanelCuenta$DropDownListClienteEDS", idCliente.ToString());
                c.PostBack(P + "TabPanelCuenta$DropDownListCuentaClienteEDS", P + "TabPanelCuenta$DropDownListCuentaClienteEDS", idCuenta.ToString());
                Seleccionar(c, "GridViewVehiculos", placa);
                Assert.EndsWith("/ActualizarVehiculo.aspx", c.Url.AbsolutePath);
                Assert.Equal("2", WebClient.CamposFormulario(c.Html)[P + "TextBoxVisitasDia"]);
                // The box for day 2 must come back checked from the stored restriction.
                Assert.Matches("name=\"" + Regex.Escape(Casilla(c, "CheckBoxListRestriccionDia", "2")) + "\"[^>]*checked", c.Html);
                // The Quitar command removes the plate identifier, while the band identifier stays
                // in the grid.
                Seleccionar(c, "GridViewIdentificadores", placa, "Quitar");
                Assert.DoesNotContain("<td>" + placa + "</td>", c.Html);
                Assert.Contains("<td>" + banda + "</td>", c.Html);
                // Visits per day go from 2 to 3, and days 2 and 7 are posted as checked; the
                // checks after the session expect exactly those two days.
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxVisitasDia", "3", Casilla(c, "CheckBoxListRestriccionDia", "2"), "2", Casilla(c, "CheckBoxListRestriccionDia", "7"), "7");
                Assert.Equal("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
            }
            RestriccionVehiculo restriccion = new RestriccionVehiculoBL().TraerRestriccionVehiculo(1, placa);
            Assert.Equal(3, restriccion.VisitasDia);
            Assert.Equal(new[] { 2, 7 }, new RestriccionVehiculoBL().TraerRestriccionesDia(restriccion.IdRestriccionVehiculo).Select(d => d.Dia));

            // The local (SKY) credit of a station of owner 1 authorizes the active identifier for the account balance.
            int idEstacion = Convert.ToInt32(Conexion.Escalar("INSERT INTO Estacion (NombreEstacion, Activo, IdPropietarioEDS, IdTipoSistema1) VALUES (@n, 1, 1, 'SKY'); SELECT LAST_INSERT_ID();",
                "@n", Unico("EDS credito ")));
            RijndaelSKY rijndael = new RijndaelSKY();
            // The band identifier is sent encrypted with RijndaelSKY. Approval must grant the full
            // 80000 balance of the account and return the vehicle's plate.
            RespuestaAutorizacionOnLine respuesta = new CreditoBL().AutorizacionOnLineMultiple(idEstacion, 0, 1000, rijndael.Encriptar(banda), 1, DateTime.Now,
                "BANDA", rijndael.Encriptar(""), "", 0m, placa);
            Assert.True(respuesta.autorizado, respuesta.mensajeRespuesta);
            Assert.Equal(80000m, respuesta.dineroAutorizado);
            Assert.Equal(placa, respuesta.placa);
            // The PLACA identifier was removed during the edit, so an authorization by plate must
            // be refused.
            Assert.False(new CreditoBL().AutorizacionOnLineMultiple(idEstacion, 0, 1000, rijndael.Encriptar(placa), 1, DateTime.Now,
                "PLACA", rijndael.Encriptar(""), "", 0m, placa).autorizado);
        }

        /// <summary>
        /// Two vehicles are chosen from the available list and given one set of restrictions in a
        /// single save.
        /// </summary>
        [Fact]
        public void RestriccionesEnLote_SeGuardanEnLosVehiculosSeleccionados()
        {
            int idCliente = CrearCliente(Unico("Cliente lote "));
            int idCuenta = CrearCuenta(idCliente, "Lote", 0m);
            string placa1 = Unico("L").Substring(0, 6), placa2 = Unico("M").Substring(0, 6);
            CrearVehiculo(idCliente, idCuenta, placa1);
            CrearVehiculo(idCliente, idCuenta, placa2);
            using (WebClient c = Entrar())
            {
                c.Get("MenuClientes.aspx");
                Assert.Contains("href=\"ActualizarRestriccionesEnLote.aspx\"", c.Html);
                c.Get("ActualizarRestriccionesEnLote.aspx");
                c.PostBack(P + "DropDownListClienteEDS", P + "DropDownListClienteEDS", idCliente.ToString());
                c.PostBack(P + "DropDownListCuentaClienteEDS", P + "DropDownListCuentaClienteEDS", idCuenta.ToString());
                Assert.Contains(">" + placa2 + "</label>", c.Html);
                // Both plates are posted as checked boxes of the available list and moved to the
                // selected list.
                c.PostBack(P + "LinkButtonAdicionar", Casilla(c, "CheckBoxListVehiculosDisponibles", placa1), placa1, Casilla(c, "CheckBoxListVehiculosDisponibles", placa2), placa2);
                // placa2 must now have a box in the selected list, which is what the confirm step
                // saves.
                Assert.NotEmpty(Casilla(c, "CheckBoxListVehiculosSeleccionados", placa2));
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxVisitasDia", "5", P + "TextBoxVisitasSemana", "30", P + "TextBoxVisitasMes", "100",
                    P + "RadioButtonListPorVolumen", "True", P + "TextBoxValorVisita", "40", P + "TextBoxValorSemana", "200", P + "TextBoxValorMes", "800",
                    Casilla(c, "CheckBoxListRestriccionDia", "3"), "3", Casilla(c, "CheckBoxListRestriccionFamiliaProducto", "CORR"), "CORR");
                // The message counts the vehicles saved, 2 here.
                Assert.Equal("Actividad ejecutada exitosamente. Vehículos actualizados: 2", c.Texto("LabelMensaje"));
            }
            RestriccionVehiculoBL restriccionBL = new RestriccionVehiculoBL();
            foreach (string placa in new[] { placa1, placa2 })
            {
                RestriccionVehiculo restriccion = restriccionBL.TraerRestriccionVehiculo(1, placa);
                // Every vehicle must hold the posted counts, the by-volume flag and the monthly
                // value, compared as 800m because ValorMes is decimal.
                Assert.Equal(new object[] { 5, 30, 100, true, 800m }, new object[] { restriccion.VisitasDia, restriccion.VisitasSemana, restriccion.VisitasMes, restriccion.PorVolumen, restriccion.ValorMes });
                Assert.Equal(3, restriccionBL.TraerRestriccionesDia(restriccion.IdRestriccionVehiculo).Single().Dia);
                Assert.Equal("CORR", restriccionBL.TraerRestriccionesFamiliaProducto(restriccion.IdRestriccionVehiculo).Single().IdFamiliaProducto);
                // Station 1, which CrearVehiculo gave each vehicle, must be the only station
                // restriction left after the batch save.
                Assert.Equal(1, restriccionBL.TraerRestriccionesEstacion(restriccion.IdRestriccionVehiculo).Single().IdEstacion);
            }
        }

        /// <summary>
        /// An xlsx file built with the Spreadsheet wrapper updates one existing vehicle and creates
        /// another, and the account export must then list them.
        /// </summary>
        [Fact]
        public void SubirVehiculosPorCuenta_CreaYActualizaLosDeLaHojaYLosExporta()
        {
            int idCliente = CrearCliente(Unico("Cliente cargue "));
            int idCuenta = CrearCuenta(idCliente, "Cargue", 0m);
            string existente = Unico("E").Substring(0, 6), nueva = Unico("N").Substring(0, 6), tarjeta = Unico("T-");
            CrearVehiculo(idCliente, idCuenta, existente);
            // The existing vehicle gets a band card, four visits per day and a monthly value of
            // 90000.
            VehiculoExportarModel fila1 = new VehiculoExportarModel { Placa = existente, IdTipoIdentificador = "BANDA", Identificador = tarjeta, VisitasDia = "4", PorVolumen = "0", ValorMes = "90000" };
            // The new vehicle gets a plate identifier, 20 visits per month, product family CORR
            // and Monday.
            VehiculoExportarModel fila2 = new VehiculoExportarModel { Placa = nueva, IdTipoIdentificador = "PLACA", VisitasMes = "20", CORR = "1", LUNES = "SI" };
            // Every property still null is filled, with X for the client and account names and
            // blank text for the rest, so each column writes a value into the sheet.
            foreach (VehiculoExportarModel fila in new[] { fila1, fila2 })
                foreach (var propiedad in typeof(VehiculoExportarModel).GetProperties().Where(p => p.GetValue(fila) == null))
                    propiedad.SetValue(fila, propiedad.Name == "NombreCliente" || propiedad.Name == "NombreCuenta" ? "X" : "");
            byte[] libro;
            using (MemoryStream ms = new MemoryStream())
            {
                // The document is disposed before ToArray, so the package has been saved into the
                // stream when the bytes are taken.
                using (SpreadsheetDocument documento = SpreadsheetDocument.Create(ms, SpreadsheetDocumentType.Workbook))
                    new Spreadsheet(documento).AddTable(new[] { fila1, fila2 }, TableStyleType.Medium2, documento.WorkbookPart.Workbook);
                libro = ms.ToArray();
            }
            using (WebClient c = Entrar())
            {
                c.Get("SubirVehiculosPorCuenta.aspx");
                c.PostBack(P + "TabPanelCuenta$DropDownListClienteEDS", P + "TabPanelCuenta$DropDownListClienteEDS", idCliente.ToString());
                c.PostBack(P + "TabPanelCuenta$DropDownListCuentaClienteEDS", P + "TabPanelCuenta$DropDownListCuentaClienteEDS", idCuenta.ToString());
                // The workbook bytes are uploaded as vehiculos.xlsx through the file field, with
                // the import button as the event target.
                c.PostBackArchivo(P + "TabPanelCuenta$LinkButtonImportarExcel", P + "TabPanelCuenta$FileUpload1", "vehiculos.xlsx", libro);
                Assert.Equal("Se han modificado o agregado algunos vehículos de la cuenta", c.Texto("LabelMensaje"));

                c.PostBack(P + "TabPanelCuenta$LinkButtonExportarExcel");
                Assert.Equal("application/vnd.ms-excel", c.TipoContenido);
                Assert.Contains("<td>" + tarjeta + "</td>", c.Html);
                Assert.Contains("<td>" + nueva + "</td>", c.Html);
            }
            RestriccionVehiculoBL restriccionBL = new RestriccionVehiculoBL();
            RestriccionVehiculo actualizada = restriccionBL.TraerRestriccionVehiculo(1, existente);
            Assert.Equal(new object[] { 4, 90000m }, new object[] { actualizada.VisitasDia, actualizada.ValorMes });
            // The existing vehicle had no identifiers, so after the import its only identifier is
            // the card from the sheet.
            Assert.Equal(new[] { tarjeta }, new IdentificadorBL().TraerIdentificadoresVehiculo(1, existente).Select(i => i._Identificador));
            RestriccionVehiculo creada = restriccionBL.TraerRestriccionVehiculo(1, nueva);
            Assert.Equal(20, creada.VisitasMes);
            // LUNES set to SI in the sheet is stored as restriction day 2.
            Assert.Equal(2, restriccionBL.TraerRestriccionesDia(creada.IdRestriccionVehiculo).Single().Dia);
            Assert.Equal("CORR", restriccionBL.TraerRestriccionesFamiliaProducto(creada.IdRestriccionVehiculo).Single().IdFamiliaProducto);
            // The vehicle created from the sheet belongs to the account that was selected on the
            // page.
            Assert.Equal(idCuenta, new VehiculoBL().TraerVehiculo(1, nueva).IdCuentaCliente);
            Assert.Equal("PLACA", new IdentificadorBL().TraerIdentificadoresVehiculo(1, nueva).Single().IdTipoIdentificador);
        }

        /// <summary>
        /// The import must cope with cells that were never created and with skipped rows, in both
        /// the .xls and .xlsx formats.
        /// </summary>
        [Fact]
        public void SubirVehiculosPorCuenta_XlsConCeldasSinEscribirYXlsxConFilaEnBlanco()
        {
            int idCliente = CrearCliente(Unico("Cliente hoja "));
            int idCuenta = CrearCuenta(idCliente, "Hoja", 0m);
            using (WebClient c = Entrar())
            {
                c.Get("SubirVehiculosPorCuenta.aspx");
                c.PostBack(P + "TabPanelCuenta$DropDownListClienteEDS", P + "TabPanelCuenta$DropDownListClienteEDS", idCliente.ToString());
                c.PostBack(P + "TabPanelCuenta$DropDownListCuentaClienteEDS", P + "TabPanelCuenta$DropDownListCuentaClienteEDS", idCuenta.ToString());
                // Each pass uses a fresh plate and the matching file extension, so both formats
                // are imported into the same account.
                foreach (NPOI.SS.UserModel.IWorkbook libro in new NPOI.SS.UserModel.IWorkbook[] { new NPOI.HSSF.UserModel.HSSFWorkbook(), new NPOI.XSSF.UserModel.XSSFWorkbook() })
                {
                    // Encabezado, fila 2 sin escribir y fila 3 con cliente, cuenta, placa y LUNES (celda 26); las demas celdas no existen.
                    string placa = Unico("H").Substring(0, 6);
                    NPOI.SS.UserModel.ISheet hoja = libro.CreateSheet("Vehiculos");
                    hoja.CreateRow(0).CreateCell(0).SetCellValue("NombreCliente");
                    // Row index 1 is never created, which leaves a gap between the header and the
                    // data row.
                    NPOI.SS.UserModel.IRow fila = hoja.CreateRow(2);
                    fila.CreateCell(0).SetCellValue("Cliente");
                    fila.CreateCell(1).SetCellValue("Hoja");
                    fila.CreateCell(2).SetCellValue(placa);
                    fila.CreateCell(26).SetCellValue("SI");
                    MemoryStream ms = new MemoryStream();
                    libro.Write(ms);
                    c.PostBackArchivo(P + "TabPanelCuenta$LinkButtonImportarExcel", P + "TabPanelCuenta$FileUpload1", libro is NPOI.HSSF.UserModel.HSSFWorkbook ? "hoja.xls" : "hoja.xlsx", ms.ToArray());

                    Assert.Equal("Se han modificado o agregado algunos vehículos de la cuenta", c.Texto("LabelMensaje"));
                    RestriccionVehiculoBL restriccionBL = new RestriccionVehiculoBL();
                    // Cell 26 set to SI must become restriction day 2, the same day the LUNES
                    // column produced in the previous test.
                    Assert.Equal(2, restriccionBL.TraerRestriccionesDia(restriccionBL.TraerRestriccionVehiculo(1, placa).IdRestriccionVehiculo).Single().Dia);
                }
            }
        }

        /// <summary>
        /// Business-layer rules: duplicate client names and NITs are refused, and balance changes
        /// record movements.
        /// </summary>
        [Fact]
        public void ClienteYCuenta_ReglasDeDuplicadosYMovimientosDeSaldo()
        {
            string nombre = Unico("Regla ");
            int idCliente = CrearCliente(nombre);
            ClienteEDSBL clienteBL = new ClienteEDSBL();
            // A different name with a NIT already in use must return -2.
            Assert.Equal(-2, clienteBL.InsertarClienteEDS(new ClienteEDS { IdPropietarioEDS = 1, Nombre = Unico("Otro "), NIT = nombre, Activo = true }, new LogOperacion { IdEstacion = 1, IdUsuario = 1 }));
            int idOtro = CrearCliente(Unico("Otro "));
            ClienteEDS otro = clienteBL.TraerClienteEDS(idOtro);
            otro.Nombre = nombre;
            // Renaming another client to a name already in use must return -1.
            Assert.Equal(-1, clienteBL.ActualizarClienteEDS(otro));

            CuentaClienteEDSBL cuentaBL = new CuentaClienteEDSBL();
            int idCuenta = CrearCuenta(idCliente, "Principal", 1000m);
            // A top-up of zero is refused.
            Assert.False(cuentaBL.InsertarSaldoCuentaClienteEDS(idCuenta, 0m, "Nada", 1));
            CuentaClienteEDS cuenta = cuentaBL.TraerCuentaClienteEDS(idCuenta);
            // Setting the balance directly from 1000 to 700 must record an AJUST movement of -300.
            cuenta.SaldoActual = 700m;
            Assert.True(cuentaBL.ActualizarCuentaClienteEDS(cuenta) > 0);
            // The movements in id order are the APERT of the 1000 opening balance, then the
            // adjustment to 700.
            Assert.Equal(new[] { "APERT 1000.000 1000.000", "AJUST -300.000 700.000" }, Conexion.TraerTabla(
                "SELECT CONCAT_WS(' ', IdTipoMovimiento, Valor, Saldo) FROM MovimientoSaldoCuenta WHERE IdCuentaClienteEDS = @c ORDER BY IdMovimientoSaldoCuenta",
                "@c", idCuenta).Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()));
        }
    }
}
