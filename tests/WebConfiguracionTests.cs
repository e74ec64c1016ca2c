/*
 * End-to-end tests for configuring station 1 through the Mapeo EDS pages, plus direct checks of
 * the numbering and duplicate rules in the BL classes. Each web test signs in with its own
 * WebClient and fills the Adicionar form. It confirms the form twice, expecting the second confirm
 * to be rejected as a duplicate. It then finds the new row in the grid, opens it with Editar,
 * changes a field and reads the value back. Libre picks local numbers above the current maximum,
 * Buscar pages through a grid until a row appears, and Editar builds on Buscar. Some tests seed
 * parents through the BL classes or create fresh stations with raw SQL, so their numbers start at
 * 1. All tests share the database and the static Random.
 */
using System;
using System.Text.RegularExpressions;
using Entidades;
using IOTControl;
using IOTData;
using Xunit;

namespace IOT.Tests
{
    /// <summary>
    /// W02-W10, configuracion de la estacion 1 desde el menu Mapeo EDS (modulos, islas, dispensadores,
    /// posiciones, grados, tanques, terminales, textos del recibo), y las reglas de numeracion de los BL.
    /// Cada prueba crea sus propios registros con numeros libres.
    /// </summary>
    public class WebConfiguracionTests
    {
        /// <summary>
        /// Mono-style prefix of every control in the content placeholder. Posted field names and
        /// event targets need it, but Texto matches ids by suffix, so labels are passed without it.
        /// </summary>
        private const string P = "ctl00$ContentPlaceHolder1$";
        /// <summary>
        /// A single Random shared by Libre and the tests that pick prices and IMEIs.
        /// </summary>
        private static readonly Random Azar = new Random();

        /// <summary>Un numero local sin usar: mayor que los que ya hay (consulta "SELECT MAX(...)").</summary>
        private static int Libre(string sqlMaximo, int idEstacion = 1)
        {
            // The query binds @e to the station. MAX over no rows gives SQL NULL, which arrives as
            // DBNull.
            object max = Conexion.Escalar(sqlMaximo, "@e", idEstacion);
            // A random step of 1 to 19 above the maximum (the upper bound is exclusive). With a
            // maximum of 7 the result is 8 to 26, so two calls reading the same maximum usually
            // differ. An empty table gives 1 to 19.
            return (max == DBNull.Value ? 0 : Convert.ToInt32(max)) + Azar.Next(1, 20);
        }

        /// <summary>
        /// Returns a client signed in with the default admin account; c.Html is then the page
        /// reached after sign-in. The caller owns and disposes it.
        /// </summary>
        private static WebClient Ingresar()
        {
            WebClient c = new WebClient();
            c.Ingresar();
            return c;
        }

        /// <summary>Recorre las paginas del grid hasta la fila cuya primera columna de datos es valor; devuelve la fila.</summary>
        private static string Buscar(WebClient c, string grid, string valor)
        {
            // Page 1 is assumed to be the one already loaded, so the first page to request is 2.
            // There is no upper bound: the loop ends by returning the row or by the assertion
            // failing.
            for (int pagina = 2; ; pagina++)
            {
                // Matches a row whose first cell holds the Editar link and whose next cell is
                // exactly valor. The closing </td> keeps valor 12 from matching 120. Singleline
                // lets the lazy .*? cross line breaks, but only up to that row's own </tr>.
                Match fila = Regex.Match(c.Html, "<tr>\\s*<td><a [^>]*>Editar</a></td><td>" + Regex.Escape(valor) + "</td>.*?</tr>", RegexOptions.Singleline);
                if (fila.Success)
                    return fila.Value;
                // The pager renders each link's argument as Page$N followed by an encoded
                // apostrophe. A missing next-page link fails the test here instead of looping
                // forever.
                Assert.Contains("Page$" + pagina + "&#39;", c.Html);
                // Posting the grid with Page$N as the argument replaces c.Html with that page. The
                // other form fields go back unchanged, so a filter already applied stays in force.
                c.PostBack(P + grid, "__EVENTARGUMENT", "Page$" + pagina);
            }
        }

        /// <summary>Editar de esa fila (lleva a la pagina Actualizar).</summary>
        private static void Editar(WebClient c, string grid, string valor)
        {
            // Leaves the client on the edit page. The current Html must already hold the grid.
            string fila = Buscar(c, grid, valor);
            // Takes the first Select$n in the found row, which is the Editar link's argument. n is
            // the row index within the grid page Buscar stopped on.
            c.PostBack(P + grid, "__EVENTARGUMENT", Regex.Match(fila, "Select\\$\\d+").Value);
        }

        [Fact]
        public void W02_ModuloSeHabilitaYSeEdita()
        {
            using (WebClient c = Ingresar())
            {
                // The menu must link to the modules page before that page is opened directly.
                c.Get("MenuMapeoEDS.aspx");
                Assert.Contains("href=\"ModulosEstacion.aspx\"", c.Html);
                c.Get("ModulosEstacion.aspx");
                // Url is the address after redirects, so the assertion proves Adicionar moved the
                // browser to the insert page.
                c.PostBack(P + "LinkButtonAdicionar");
                Assert.EndsWith("/InsertarModuloEstacion.aspx", c.Url.AbsolutePath);
                // Mimics the drop-down's AutoPostBack: the event target is the list itself, posted
                // with the chosen module. The page answers with that module's example parameters.
                c.PostBack(P + "DropDownListModuloSky", P + "DropDownListModuloSky", "IDENT");
                Assert.StartsWith("Ejemplo parámetro: Chip;;TAG", c.Texto("LabelEjemploParametrosConfig"));
                // The same field set is confirmed twice, so the second confirm is an exact
                // duplicate.
                string[] campos = { P + "DropDownListModuloSky", "IDENT", P + "TextBoxParametrosConfig", "Chip;;TAG", P + "TextBoxPrecio", "1000",
                    P + "TextBoxFechaInicioOperacion", "2024-01-01", P + "TextBoxFechaVencimientoLicencia", "2030-12-31",
                    P + "TextBoxFechaRenovacionContrato", "2025-06-30", P + "DropDownListActivo", "True" };
                c.PostBack(P + "LinkButtonConfirmar", campos);
                // Either message is accepted, because a database that already holds IDENT from an
                // earlier run makes the first confirm a duplicate too.
                Assert.Contains(c.Texto("LabelMensaje"), new[] { "Actividad ejecutada exitosamente.", "Módulo ya existe. No se adiciono registro." });
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.Equal("Módulo ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));

                // Cancelar returns to the list, and the filter text narrows it before the IDENT
                // row is searched.
                c.PostBack(P + "LinkButtonCancelar");
                c.PostBack(P + "LinkButtonFiltrar", P + "TextBoxFiltroModulo", "identif");
                Editar(c, "GridViewModulosEstacion", "IDENT");
                // The edit page shows the module name in an input's value attribute, so it is read
                // with CamposFormulario rather than Texto.
                Assert.Equal("Identificadores", WebClient.CamposFormulario(c.Html)[P + "TextBoxModuloSKY"]);
                // A random price makes the later grid check prove this edit rather than a value
                // left by an earlier run.
                int precio = Azar.Next(2000, 90000);
                // Only price and active state are sent. Every other field goes back with the value
                // the edit page rendered.
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxPrecio", precio.ToString(), P + "DropDownListActivo", "True");
                Assert.Equal("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                c.Get("ModulosEstacion.aspx");
                // The whole row text must match: code, name, the two dates, the new price and Si
                // for active.
                Assert.Contains("<td>IDENT</td><td>Identificadores</td><td>2024-01-01</td><td>2030-12-31</td><td>" + precio + "</td><td>Si</td>", c.Html);
            }
        }

        [Fact]
        public void W02_ModuloHabilitadoAbreSuMenu()
        {
            using (WebClient c = Ingresar())
            {
                Assert.Contains("href=\"MenuMapeoEDS.aspx\"", c.Html);
                c.Get("InsertarModuloEstacion.aspx");
                // The result message is not checked, so an RFULL module already present from an
                // earlier run also satisfies the test.
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListModuloSky", "RFULL", P + "TextBoxPrecio", "0",
                    P + "TextBoxFechaInicioOperacion", "2024-01-01", P + "TextBoxFechaVencimientoLicencia", "2030-12-31",
                    P + "TextBoxFechaRenovacionContrato", "2025-06-30", P + "DropDownListActivo", "True");
                // Home is reloaded so the menu is built after RFULL is enabled. The link for its
                // menu must then appear with its rendered id.
                c.Get("Home.aspx");
                Assert.Contains("<a id=\"ctl00_HyperLinkCortes1\" href=\"MenuCortes.aspx\">", c.Html);
            }
        }

        [Fact]
        public void W03_IslaSeAdicionaEditaYExporta()
        {
            // Fresh island number for station 1, taken before signing in.
            int numero = Libre("SELECT MAX(NumeroIslaLocal) FROM Isla WHERE IdEstacion = @e");
            using (WebClient c = Ingresar())
            {
                c.Get("MenuMapeoEDS.aspx");
                Assert.Contains("href=\"MapeoIslas.aspx\"", c.Html);
                c.Get("MapeoIslas.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxNumeroIslaLocal", numero.ToString(), P + "DropDownListActivo", "True");
                Assert.StartsWith("Actividad ejecutada exitosamente. Identificación del registro: ", c.Texto("LabelMensaje"));
                // Same number again on the same insert page must be refused.
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxNumeroIslaLocal", numero.ToString(), P + "DropDownListActivo", "True");
                Assert.Equal("Numero de isla ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));

                c.PostBack(P + "LinkButtonCancelar");
                Editar(c, "GridViewIslas", numero.ToString());
                Assert.EndsWith("/ActualizarIsla.aspx", c.Url.AbsolutePath);
                // The edit only switches active to False; the number field is posted as the page
                // rendered it.
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListActivo", "False");
                Assert.StartsWith("Actividad ejecutada exitosamente. ID: ", c.Texto("LabelMensaje"));
                c.PostBack(P + "LinkButtonCancelar");
                Editar(c, "GridViewIslas", numero.ToString());
                // Re-opening the edit page must show the No option selected, and that option's
                // value must be False.
                Assert.Equal("False", Regex.Match(c.Html, "<option selected=\"selected\" value=\"(\\w+)\">No</option>").Groups[1].Value);

                c.Get("MapeoIslas.aspx");
                // Pages the grid until the new island is on screen, so the export is taken from
                // that grid state.
                Buscar(c, "GridViewIslas", numero.ToString());
                // The export answer replaces Html with a file body. It has no form and starts with
                // a div, and must hold the island with No in the active column.
                c.PostBack(P + "LinkButtonExportarExcel");
                Assert.DoesNotContain("<form", c.Html);
                Assert.StartsWith("<div>", c.Html.Trim());
                Assert.Contains("<td>" + numero + "</td><td>No</td>", c.Html);
            }
        }

        [Fact]
        public void W04_DispensadorSeAdicionaYEdita()
        {
            // The island is inserted through IslaBL, and its returned id is the value of its entry
            // in DropDownListIsla.
            int isla = new IslaBL().InsertarIsla(new Isla { IdEstacion = 1, numeroLocal = Libre("SELECT MAX(NumeroIslaLocal) FROM Isla WHERE IdEstacion = @e"), activo = true });
            int numero = Libre("SELECT MAX(NumeroDispensadorLocal) FROM Dispensador WHERE IdEstacion = @e");
            // W plus 10 hex characters, a dispenser id unlikely to exist already.
            string id = "W" + Guid.NewGuid().ToString("N").Substring(0, 10);
            using (WebClient c = Ingresar())
            {
                c.Get("MapeoDispensadores.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                string[] campos = { P + "TextBoxIdDispensador", id, P + "TextBoxNumeroDispensadorLocal", numero.ToString(), P + "TextBoxMarca", "Wayne",
                    P + "TextBoxModelo", "Helix", P + "DropDownListIsla", isla.ToString(), P + "TextBoxProximoServicio", "5000", P + "DropDownListActivo", "True" };
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.Equal("Actividad ejecutada exitosamente. Identificación del registro: " + id, c.Texto("LabelMensaje"));
                // A new id with the same local number, so the only clash is the number, and the
                // message says so.
                campos[1] = id + "X";
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.Equal("No. Dispensador ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));

                c.Get("MapeoDispensadores.aspx");
                Editar(c, "GridViewDispensadores", id);
                Assert.Equal("Helix", WebClient.CamposFormulario(c.Html)[P + "TextBoxModelo"]);
                // Sending on adds the checkbox to the posted fields, which is how a browser sends
                // a checked box.
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxMarca", "Gilbarco", P + "CheckBoxPPUx10", "on");
                Assert.Equal("Actividad ejecutada exitosamente. ID: " + id, c.Texto("LabelMensaje"));
                c.Get("MapeoDispensadores.aspx");
                Editar(c, "GridViewDispensadores", id);
                Assert.Equal("Gilbarco", WebClient.CamposFormulario(c.Html)[P + "TextBoxMarca"]);
                // Accepts checked before or after the name, since attribute order in the rendered
                // input is not fixed.
                Assert.Matches("checked=\"checked\"[^>]*name=\"" + Regex.Escape(P) + "CheckBoxPPUx10\"|name=\"" + Regex.Escape(P) + "CheckBoxPPUx10\"[^>]*checked=\"checked\"", c.Html);
            }
        }

        /// <summary>Isla y dispensador nuevos en la estacion 1; devuelve el id del dispensador.</summary>
        private static string CrearDispensador()
        {
            int isla = new IslaBL().InsertarIsla(new Isla { IdEstacion = 1, numeroLocal = Libre("SELECT MAX(NumeroIslaLocal) FROM Isla WHERE IdEstacion = @e"), activo = true });
            string id = "W" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // InsertarDispensador returning 1 is the success value the tests rely on. Marca and
            // modelo are empty because only the id is needed.
            Assert.Equal(1, new DispensadorBL().InsertarDispensador(new Dispensador { idDispensador = id, idEstacion = 1, idIsla = isla,
                numeroDispensadorLocal = Libre("SELECT MAX(NumeroDispensadorLocal) FROM Dispensador WHERE IdEstacion = @e"), marca = "", modelo = "", activo = true }));
            return id;
        }

        private static int LibrePosicion()
        {
            // Position numbers are drawn from all positions whose dispenser belongs to the
            // station, joined through Dispensador.
            return Libre("SELECT MAX(p.NumeroPosicionLocal) FROM Posicion p JOIN Dispensador d ON d.IdDispensador = p.IdDispensador WHERE d.IdEstacion = @e");
        }

        [Fact]
        public void W05_PosicionSeAdicionaYEdita()
        {
            string dispensador = CrearDispensador();
            // The maximum is read after CrearDispensador, but positions are counted across the
            // station, not only that dispenser.
            int numero = LibrePosicion();
            using (WebClient c = Ingresar())
            {
                c.Get("MapeoPosiciones.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                string[] campos = { P + "TextBoxNumeroPosicionLocal", numero.ToString(), P + "TextBoxNumeroGrados", "2", P + "DropDownListDispensador", dispensador,
                    P + "TextBoxNoImpresora", "1", P + "TextBoxNoIbutton", "0", P + "TextBoxNoTag", "0", P + "TextBoxNoBanda", "0", P + "TextBoxMultiplo15", "0",
                    P + "DropDownListActivo", "True" };
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.StartsWith("Actividad ejecutada exitosamente. Identificación del registro: ", c.Texto("LabelMensaje"));
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.Equal("No. Posicion ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));

                c.Get("MapeoPosiciones.aspx");
                Editar(c, "GridViewPosiciones", numero.ToString());
                Assert.EndsWith("/ActualizarPosicion.aspx", c.Url.AbsolutePath);
                // The dispenser drop-down's selected value is the dispenser id itself.
                Assert.Equal(dispensador, WebClient.CamposFormulario(c.Html)[P + "DropDownListDispensador"]);
                // Only the grade count changes; the re-opened page must then show 3.
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxNumeroGrados", "3");
                Assert.StartsWith("Actividad ejecutada exitosamente. ID: ", c.Texto("LabelMensaje"));
                c.Get("MapeoPosiciones.aspx");
                Editar(c, "GridViewPosiciones", numero.ToString());
                Assert.Equal("3", WebClient.CamposFormulario(c.Html)[P + "TextBoxNumeroGrados"]);
            }
        }

        [Fact]
        public void W06_GradoSeAdicionaYEdita()
        {
            // A new dispenser and position, so grade number 1 is free on that position.
            int posicion = new PosicionBL().InsertarPosicion(new Posicion { idDispensador = CrearDispensador(), numeroPosicionLocal = LibrePosicion(), numeroGrados = 2, activo = true });
            // Tank with product 2. Its id is the value of its entry in DropDownListTanque.
            int tanque = new TanqueBL().InsertarTanque(new Tanque { idEstacion = 1, numeroTanqueLocal = Libre("SELECT MAX(NumeroTanqueLocal) FROM Tanque WHERE IdEstacion = @e"),
                idProducto = 2, volumenTanque = 10000, alturaTanque = 200, activo = true });
            using (WebClient c = Ingresar())
            {
                c.Get("MapeoGrados.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                string[] campos = { P + "TextBoxNumeroGradoLocal", "1", P + "DropDownListTanque", tanque.ToString(), P + "DropDownListNivelPrecio", "1",
                    P + "DropDownListPosicion", posicion.ToString(), P + "DropDownListActivo", "True" };
                c.PostBack(P + "LinkButtonConfirmar", campos);
                // The anchored pattern requires the whole message and captures the numeric id of
                // the new grade. The assertion shows the actual message if it differs.
                Match id = Regex.Match(c.Texto("LabelMensaje"), "^Actividad ejecutada exitosamente. Identificación del registro: (\\d+)$");
                Assert.True(id.Success, c.Texto("LabelMensaje"));
                // The same position and grade number must be refused the second time.
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.Equal("No. Grado ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));

                c.Get("MapeoGrados.aspx");
                // The grades grid is searched by its first data column, which is compared with the
                // position's local number read back through PosicionBL.
                string numeroPosicion = new PosicionBL().TraerPosicion(posicion).numeroPosicionLocal.ToString();
                Editar(c, "GridViewGrados", numeroPosicion);
                // Shows Editar opened the grade just inserted: the edit page's id box holds the
                // captured id.
                Assert.Equal(id.Groups[1].Value, WebClient.CamposFormulario(c.Html)[P + "TextBoxId"]);
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListNivelPrecio", "2");
                Assert.Equal("Actividad ejecutada exitosamente. ID: " + id.Groups[1].Value, c.Texto("LabelMensaje"));
                c.Get("MapeoGrados.aspx");
                Editar(c, "GridViewGrados", numeroPosicion);
                Assert.Equal("2", WebClient.CamposFormulario(c.Html)[P + "DropDownListNivelPrecio"]);
            }
        }

        [Fact]
        public void W07_TanqueSeAdicionaYEdita()
        {
            // Free tank number for station 1; product 3 is shown as Diesel in the list.
            int numero = Libre("SELECT MAX(NumeroTanqueLocal) FROM Tanque WHERE IdEstacion = @e");
            using (WebClient c = Ingresar())
            {
                c.Get("MapeoTanques.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                string[] campos = { P + "TextBoxNumeroTanqueLocal", numero.ToString(), P + "DropDownListProducto", "3", P + "TextBoxAlturaTanque", "250",
                    P + "TextBoxVolumenTanque", "40000", P + "DropDownListActivo", "True" };
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.StartsWith("Actividad ejecutada exitosamente. Identificación del registro: ", c.Texto("LabelMensaje"));
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.Equal("Numero de tanque ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));

                c.Get("MapeoTanques.aspx");
                Editar(c, "GridViewTanques", numero.ToString());
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxVolumenTanque", "38000");
                Assert.StartsWith("Actividad ejecutada exitosamente. ID: ", c.Texto("LabelMensaje"));
                c.Get("MapeoTanques.aspx");
                // Buscar returns only the matched row, so the assertion checks that row: number,
                // product, new volume 38000, height 250, active.
                Assert.Contains("<td>" + numero + "</td><td>Diesel</td><td>38000</td><td>250</td><td>Si</td>", Buscar(c, "GridViewTanques", numero.ToString()));
            }
        }

        [Fact]
        public void W08_TerminalSeAdicionaYEdita()
        {
            int numero = Libre("SELECT MAX(NumeroTerminalLocal) FROM Terminal WHERE IdEstacion = @e");
            // 35 followed by 9 random digits, an 11-character IMEI.
            string imei = "35" + Azar.Next(100000000, 999999999);
            using (WebClient c = Ingresar())
            {
                c.Get("MenuMapeoEDS.aspx");
                // Only the menu link is checked; the test then opens MapeoTerminales.aspx
                // directly.
                Assert.Contains("href=\"Terminales.aspx\"", c.Html);
                c.Get("MapeoTerminales.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                string[] campos = { P + "TextBoxNumeroTerminalLocal", numero.ToString(), P + "TextBoxImei", imei, P + "TextBoxTipo", "PAX",
                    P + "DropDownListImprimir", "True", P + "DropDownListLectorBanda", "False", P + "DropDownListActivo", "True" };
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.Equal("Actividad ejecutada exitosamente. Identificación del registro: " + imei, c.Texto("LabelMensaje"));
                // campos[1] is the terminal number. A different number with the same IMEI isolates
                // the IMEI clash.
                campos[1] = (numero + 1).ToString();
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.Equal("Imei ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));

                c.Get("MapeoTerminales.aspx");
                Editar(c, "GridViewTerminales", imei);
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxTipo", "Sunmi", P + "DropDownListActivo", "False");
                // On update the page reports with the same Identificación del registro wording as
                // on insert.
                Assert.Equal("Actividad ejecutada exitosamente. Identificación del registro: " + imei, c.Texto("LabelMensaje"));
                c.Get("MapeoTerminales.aspx");
                // The terminal row lists IMEI, number, active No and the new type.
                Assert.Contains("<td>" + imei + "</td><td>" + numero + "</td><td>No</td><td>Sunmi</td>", Buscar(c, "GridViewTerminales", imei));
            }
        }

        [Fact]
        public void W10_TextosDelReciboSeGuardan()
        {
            // A random suffix makes the saved header unique to this run.
            string encabezado = "EDS Principal " + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (WebClient c = Ingresar())
            {
                Assert.Contains("href=\"ActualizarPersonalizacionRecibo.aspx\"", c.Html);
                c.Get("ActualizarPersonalizacionRecibo.aspx");
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxEncabezado", encabezado, P + "TextBoxPieDePagina", "Gracias por su compra");
                Assert.Equal("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                Assert.StartsWith("Los recibos cuentan con los siguientes mensajes personalizados", c.Texto("LabelMensajeEstadoPersonalizacionRecibo"));

                c.Get("ActualizarPersonalizacionRecibo.aspx");
                Assert.Equal(encabezado, WebClient.CamposFormulario(c.Html)[P + "TextBoxEncabezado"]);
                // The header posted through the page must also come back through EstacionBL on the
                // station record.
                Assert.Equal(encabezado, new EstacionBL().traerEstacion(1).EncabezadoRecibo);
            }
        }

        private static int CrearEstacion()
        {
            // Inserts a station for owner 1 and reads LAST_INSERT_ID() in the same batch. The new
            // station has no islands, tanks or terminals, so local numbers can start at 1.
            return Convert.ToInt32(Conexion.Escalar("INSERT INTO Estacion (NombreEstacion, Activo, IdPropietarioEDS) VALUES ('EDS configuracion', 1, 1); SELECT LAST_INSERT_ID();"));
        }

        [Fact]
        public void Numeros_NoSeRepitenEnLaEstacion()
        {
            int e1 = CrearEstacion(), e2 = CrearEstacion();
            IslaBL islas = new IslaBL();
            int isla1 = islas.InsertarIsla(new Isla { IdEstacion = e1, numeroLocal = 1, activo = true });
            int isla2 = islas.InsertarIsla(new Isla { IdEstacion = e1, numeroLocal = 2, activo = true });
            // Within one station a repeated island number gives -1, while the same number in
            // another station is accepted.
            Assert.Equal(-1, islas.InsertarIsla(new Isla { IdEstacion = e1, numeroLocal = 1, activo = true }));
            Assert.True(islas.InsertarIsla(new Isla { IdEstacion = e2, numeroLocal = 1, activo = true }) > 0);
            // Updating an island to a number another island holds gives -1; keeping its own number
            // gives 1.
            Assert.Equal(-1, islas.ActualizarIsla(new Isla { idIsla = isla2, IdEstacion = e1, numeroLocal = 1, activo = true }));
            Assert.Equal(1, islas.ActualizarIsla(new Isla { idIsla = isla2, IdEstacion = e1, numeroLocal = 2, activo = false }));

            // Desde AdminEstacion el dispensador llega sin estacion: toma la de su isla.
            string d1 = "W" + Guid.NewGuid().ToString("N").Substring(0, 10);
            Assert.Equal(1, islas.insertarDispensador(new Dispensador { idDispensador = d1, idIsla = isla1, numeroDispensadorLocal = 1, activo = true }));
            // Exactly one dispenser in e1 shows the dispenser took e1 from isla1.
            Assert.Single(new DispensadorBL().TraerDispensadores(e1));
            // Reusing an existing dispenser id gives -1, even for another station.
            Assert.Equal(-1, new DispensadorBL().InsertarDispensador(new Dispensador { idDispensador = d1, idEstacion = e2, idIsla = isla1, numeroDispensadorLocal = 5 }));
            // A new id with local number 1 on e1's other island gives -2, so the number is checked
            // across the whole station.
            Assert.Equal(-2, islas.insertarDispensador(new Dispensador { idDispensador = d1 + "b", idIsla = isla2, numeroDispensadorLocal = 1 }));

            PosicionBL posiciones = new PosicionBL();
            int p1 = posiciones.InsertarPosicion(new Posicion { idDispensador = d1, numeroPosicionLocal = 1, numeroGrados = 1, activo = true });
            // A repeated position number on the same dispenser gives -1.
            Assert.Equal(-1, posiciones.InsertarPosicion(new Posicion { idDispensador = d1, numeroPosicionLocal = 1, numeroGrados = 1 }));
            int p2 = posiciones.InsertarPosicion(new Posicion { idDispensador = d1, numeroPosicionLocal = 2, numeroGrados = 1, activo = true });

            TanqueBL tanques = new TanqueBL();
            int t1 = tanques.InsertarTanque(new Tanque { idEstacion = e1, numeroTanqueLocal = 1, idProducto = 1, activo = true });
            // A repeated tank number in the same station gives -1, even with another product.
            Assert.Equal(-1, tanques.InsertarTanque(new Tanque { idEstacion = e1, numeroTanqueLocal = 1, idProducto = 2 }));

            // El numero del grado es por posicion.
            GradoBL grados = new GradoBL();
            int g1 = grados.InsertarGrado(new Grado { idPosicion = p1, numeroGradoLocal = 1, idTanque = t1, idNivelPrecio = 1, activo = true });
            // Grade number 1 is accepted on p2 although p1 already has it, here inserted through
            // PosicionBL.insertarGrado.
            Assert.True(posiciones.insertarGrado(new Grado { idPosicion = p2, numeroGradoLocal = 1, idTanque = t1, idNivelPrecio = 1, activo = true }) > 0);
            // A repeated grade number on the same position gives -2 from InsertarGrado.
            Assert.Equal(-2, grados.InsertarGrado(new Grado { idPosicion = p1, numeroGradoLocal = 1, idTanque = t1, idNivelPrecio = 2 }));
            int g2 = grados.InsertarGrado(new Grado { idPosicion = p1, numeroGradoLocal = 2, idTanque = t1, idNivelPrecio = 1, activo = true });
            // Updating g2 to the number g1 holds gives -1.
            Assert.Equal(-1, grados.ActualizarGrado(new Grado { idGrado = g2, idPosicion = p1, numeroGradoLocal = 1, idTanque = t1, idNivelPrecio = 1 }));
            // Three grades in e1: g1 and g2 on p1, and the one on p2.
            Assert.Equal(3, grados.TraerGrados(e1).Count);

            // Terminal: numero por estacion, IMEI unico.
            TerminalBL terminales = new TerminalBL();
            string imei = "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
            Assert.Equal(1, terminales.InsertarTerminal(new Terminal { imei = imei, idEstacion = e1, numeroTerminalLocal = 1, tipo = "PAX", Activo = true }, 1));
            // Same station and number with a new IMEI gives -1; the same IMEI in another station
            // gives -2.
            Assert.Equal(-1, terminales.InsertarTerminal(new Terminal { imei = imei + "b", idEstacion = e1, numeroTerminalLocal = 1, tipo = "PAX" }, 1));
            Assert.Equal(-2, terminales.InsertarTerminal(new Terminal { imei = imei, idEstacion = e2, numeroTerminalLocal = 1, tipo = "PAX" }, 1));
        }

        [Fact]
        public void Recibo_SeInsertaUnaVezYLuegoSeActualiza()
        {
            int e = CrearEstacion();
            ParametrosReciboBL recibos = new ParametrosReciboBL();
            // A station without receipt parameters yields an empty header, not null.
            Assert.Equal("", recibos.TraerParametrosRecibo(e).Encabezado);
            Assert.Equal(1, recibos.InsertarParametrosRecibo(new ParametrosRecibo { IdEstacion = e, Encabezado = "Hola", PieDePagina = "Chao" }));
            // A second insert for the same station gives -1; changes must go through the update.
            Assert.Equal(-1, recibos.InsertarParametrosRecibo(new ParametrosRecibo { IdEstacion = e, Encabezado = "Otro", PieDePagina = "Otro" }));
            Assert.Equal(1, recibos.ActualizarParametrosRecibo(new ParametrosRecibo { IdEstacion = e, Encabezado = "Hola 2", PieDePagina = "Chao" }));
            Estacion estacion = new EstacionBL().traerEstacion(e);
            // The updated texts are read back through the Estacion record.
            Assert.Equal("Hola 2", estacion.EncabezadoRecibo);
            Assert.Equal("Chao", estacion.PieDePaginaRecibo);
        }

        [Fact]
        public void NivelesDelTanque_SonLosQueTienenPrecio()
        {
            int e = CrearEstacion();
            int tanque = new TanqueBL().InsertarTanque(new Tanque { idEstacion = e, numeroTanqueLocal = 1, idProducto = 2, activo = true });
            // Before any price exists the tank offers no price levels.
            Assert.Empty(new TanqueBL().traerNivelesPrecio(tanque));
            new EstacionBL().insertarPrecioProducto(new PrecioProducto { idEstacion = e, idFamiliaProducto = "EXTR", idNivelPrecio = 2, precio = 15200 });
            new EstacionBL().insertarPrecioProducto(new PrecioProducto { idEstacion = e, idFamiliaProducto = "CORR", idNivelPrecio = 1, precio = 14000 });
            // Two prices are added at levels 2 and 1 for two families, but the tank of product 2
            // offers only one level. That is level 2, and its label joins level and price with a
            // dash.
            NivelPrecio nivel = Assert.Single(new TanqueBL().traerNivelesPrecio(tanque));
            Assert.Equal(2, nivel.idNivelPrecio);
            Assert.Equal("2 - 15200", nivel.nivelPrecioYPrecio);
        }
    }
}
