/*
 * Tests scheduled prices with happy hours, scheduled cuts and fuel tank inventory through the
 * served web app, with some setup and checks done directly in the database through Conexion. Each
 * web test starts from Ingresar, which logs in and enables the needed module, then moves through
 * pages by GET and postback. Opciones and Opcion read select lists so values can be chosen by
 * their visible text. Fila extracts the postback argument of a grid row's button, which is then
 * posted as __EVENTARGUMENT to open, edit or delete that row. Random tank numbers and cut times
 * vary the data between runs.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using IOTControl;
using IOTData;
using Xunit;

namespace IOT.Tests
{
    /// <summary>
    /// W29 precios, horas felices y precios programados; W30 cortes programados (RFULL); W31 alturas,
    /// movimientos y tabla de aforo de tanques (INVCO). Como el administrador (admin/admin, estacion 1); los
    /// modulos se habilitan en la pagina de modulos de la estacion.
    /// </summary>
    public class WebPreciosInventarioTests
    {
        private const string P = "ctl00$ContentPlaceHolder1$";
        /// <summary>
        /// One Random shared by all tests; the upper bound given to Next is exclusive.
        /// </summary>
        private static readonly Random Azar = new Random();

        /// <summary>Ingresa y habilita el modulo en la estacion 1 (si ya esta, la pagina lo dice); Home recarga los modulos de la sesion y el menu.</summary>
        private static WebClient Ingresar(string pModulo)
        {
            // Returns a logged-in client with the module enabled; the caller owns it and disposes
            // it with using.
            WebClient c = new WebClient();
            c.Ingresar();
            c.HabilitarModulo(pModulo);
            return c;
        }

        /// <summary>Opciones (valor, texto) de la lista.</summary>
        private static MatchCollection Opciones(WebClient c, string pLista)
        {
            // Takes the first <select> whose name ends with pLista, up to its closing tag, then
            // captures each option's value and text. An option matches only when value is its last
            // attribute.
            string lista = Regex.Match(c.Html, "name=\"[^\"]*" + pLista + "\".*?</select>", RegexOptions.Singleline).Value;
            return Regex.Matches(lista, "<option[^>]*value=\"([^\"]*)\">([^<]*)</option>");
        }

        /// <summary>Valor de la opcion de la lista con ese texto.</summary>
        private static string Opcion(WebClient c, string pLista, string pTexto)
        {
            // First option whose text equals pTexto exactly; if none exists, the test fails with a
            // message naming the text and the list.
            Match m = Opciones(c, pLista).Cast<Match>().FirstOrDefault(o => o.Groups[2].Value == pTexto);
            Assert.True(m != null, pTexto + " no esta en " + pLista);
            return m.Groups[1].Value;
        }

        /// <summary>Argumento del postback del boton de la fila de la grilla que contiene el texto (Select$2, Eliminar$0 ...).</summary>
        private static string Fila(WebClient c, string pGrilla, string pTexto)
        {
            // Returns the first row, in page order, that contains pTexto and also has a postback
            // link for the grid. The apostrophes of the link's script call are HTML-encoded as
            // &#39;, so the capture is the bare argument, such as Select$2.
            foreach (Match fila in Regex.Matches(c.Html, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline))
            {
                if (!fila.Value.Contains(pTexto)) continue;
                Match m = Regex.Match(fila.Value, pGrilla + "&#39;,&#39;([^&]+)&#39;");
                if (m.Success) return m.Groups[1].Value;
            }
            // Reached when no row has both the text and a link for the grid.
            throw new Exception(pTexto + " no esta en " + pGrilla);
        }

        /// <summary>
        /// Creates a new price level, schedules a price on it, runs the job that applies it, then
        /// adds, refuses and deletes happy hours for that price.
        /// </summary>
        [Fact]
        public void PrecioProgramado_SeAplicaYTieneHorasFelices()
        {
            using (WebClient c = Ingresar("PCPRO"))
            {
                Assert.Contains("href=\"MenuPrecios.aspx\"", c.Html);
                c.Get("MenuPrecios.aspx");
                Assert.Contains("href=\"PreciosProductoProgramados.aspx\"", c.Html);
                c.Get("PreciosProductoProgramados.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                Assert.EndsWith("/InsertarPrecioProductoProgramado.aspx", c.Url.AbsolutePath);

                // Nivel de precio nuevo, para no tocar los precios de otras pruebas.
                c.Post(P + "ImgNewNivel.x", "1", P + "ImgNewNivel.y", "1");
                // Skips the first option, orders the rest by their numeric text and takes the
                // highest, the level just created; texts 1, 2, 3 give 3. int.Parse needs every
                // remaining level text to be a number.
                Match ultimo = Opciones(c, "DropDownListNivelPrecio").Cast<Match>().Skip(1).OrderBy(o => int.Parse(o.Groups[2].Value)).Last();
                string idNivel = ultimo.Groups[1].Value, nivel = ultimo.Groups[2].Value;

                // Fecha especifica (PCPRO) en el pasado: la pagina la rechaza.
                c.PostBack(P + "DropDownListTipoOperacion", P + "DropDownListTipoOperacion", "FechaEspecifica");
                // Yesterday at 08:00 is before now, so the specific-date mode refuses it.
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListProducto", "CORR", P + "TextBoxPrecio", "12345", P + "DropDownListNivelPrecio", idNivel,
                    P + "TextBoxFecha", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), P + "DropDownListHora", "8", P + "DropDownListMinuto", "0");
                Assert.Equal("La fecha y hora programada debe ser mayor a la fecha y hora actual.", c.Texto("LabelMensaje"));

                c.PostBack(P + "DropDownListTipoOperacion", P + "DropDownListTipoOperacion", "EnLinea");
                // The online mode is confirmed with product, price and level only, no date fields.
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListProducto", "CORR", P + "TextBoxPrecio", "12345", P + "DropDownListNivelPrecio", idNivel);
                Match ok = Regex.Match(c.Texto("LabelMensaje"), "Actividad ejecutada exitosamente. Identificación del registro: (\\d+)");
                Assert.True(ok.Success, c.Texto("LabelMensaje"));
                int idProgramado = int.Parse(ok.Groups[1].Value);

                c.Get("PreciosProductoProgramados.aspx");
                Assert.Matches("<td>" + idProgramado + "</td><td>Gasolina Corriente</td><td>" + nivel + "</td><td>12345</td>", c.Html);

                // "En linea" es dentro de un minuto: se adelanta la fecha y corre el trabajo que aplica los precios.
                Conexion.Ejecutar("UPDATE PrecioProductoProgramado SET FechaProgramacion = FechaProgramacion - INTERVAL 2 MINUTE WHERE IdPrecioProgramado = @id", "@id", idProgramado);
                Assert.True(new EstacionBL().actualizarPreciosProductoProgramados("QA"));

                c.Get("PrecioProductos.aspx");
                // The row argument of the new level's price opens the happy-hour page for that
                // price.
                string fila = Fila(c, "GridViewPrecioProducto", "<td>" + nivel + "</td><td>12345</td>");
                c.Post("__EVENTTARGET", P + "GridViewPrecioProducto", "__EVENTARGUMENT", fila);
                Assert.EndsWith("/InsertarHoraFeliz.aspx", c.Url.AbsolutePath);

                // Hora final antes de la inicial: la pagina informa el error.
                c.PostBack(P + "LinkButtonAdicionarHoraFeliz", P + "CheckBoxListDias$1", "Lunes", P + "DropDownListHoraInicial", "8", P + "DropDownListMinutoInicial", "0",
                    P + "DropDownListHoraFinal", "6", P + "DropDownListMinutoFinal", "0", P + "TextBoxPrecio", "11000");
                // An end time of 06:00 before a start of 08:00 produces the generic error in the
                // happy-hour label.
                Assert.Equal("Ocurrió un error al ejecutar la actividad.", c.Texto("LabelMensajeHoraFeliz"));

                // Monday and Friday are checkbox items 1 and 5, so the row's seven day cells read
                // No Si No No No Si No; times render as two-digit HH:mm, with hour 6 and minute 5
                // becoming 06:05.
                c.PostBack(P + "LinkButtonAdicionarHoraFeliz", P + "CheckBoxListDias$1", "Lunes", P + "CheckBoxListDias$5", "Viernes", P + "DropDownListHoraInicial", "6",
                    P + "DropDownListMinutoInicial", "5", P + "DropDownListHoraFinal", "8", P + "DropDownListMinutoFinal", "30", P + "TextBoxPrecio", "11000");
                Assert.Equal("Actividad ejecutada exitosamente.", c.Texto("LabelMensajeHoraFeliz"));
                Assert.Contains("<td>No</td><td>Si</td><td>No</td><td>No</td><td>No</td><td>Si</td><td>No</td><td>06:05</td><td>08:30</td><td>11000</td>", c.Html);

                // Posting the happy hour's row argument removes it: the page reports success and
                // 06:05 no longer appears.
                c.Post("__EVENTTARGET", P + "GridViewHorasFeliz", "__EVENTARGUMENT", Fila(c, "GridViewHorasFeliz", "06:05"));
                Assert.Equal("Actividad ejecutada exitosamente.", c.Texto("LabelMensajeHoraFeliz"));
                Assert.DoesNotContain("06:05", c.Html);
            }
        }

        /// <summary>
        /// Adds two Tuesday cuts one minute apart, has an exact repeat refused, edits one into the
        /// other's slot and then onto Thursday, and exports the list.
        /// </summary>
        [Fact]
        public void CortesProgramados_AdicionarEditarYExportar()
        {
            using (WebClient c = Ingresar("RFULL"))
            {
                Assert.Contains("href=\"MenuCortes.aspx\"", c.Html);
                c.Get("MenuCortes.aspx");
                Assert.Contains("href=\"CortesProgramados.aspx\"", c.Html);
                c.Get("CortesProgramados.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                Assert.EndsWith("/InsertarCorteProgramado.aspx", c.Url.AbsolutePath);

                // Dia y hora al azar: los cortes de la estacion no se repiten.
                int hora = Azar.Next(0, 24), minuto = Azar.Next(0, 59);
                // The Tuesday value is looked up by its visible text.
                string martes = Opcion(c, "DropDownListDia", "Martes");
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListDia", martes, P + "DropDownListHora", hora.ToString(), P + "DropDownListMinuto", minuto.ToString());
                Assert.Equal("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                // Next(0, 59) gives 0 to 58, so minuto + 1 is at most 59 and is still a valid
                // minute for this second cut.
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListDia", martes, P + "DropDownListHora", hora.ToString(), P + "DropDownListMinuto", (minuto + 1).ToString());
                Assert.Equal("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                // Repeating the first day and time fails with the generic error.
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListDia", martes, P + "DropDownListHora", hora.ToString(), P + "DropDownListMinuto", minuto.ToString());
                Assert.Equal("Ocurrió un error al ejecutar la actividad.", c.Texto("LabelMensaje"));

                // Grid time format: hora 7 and minuto 5 give 07:05.
                string hhmm = string.Format("{0:00}:{1:00}", hora, minuto);
                c.Get("CortesProgramados.aspx");
                // Opens the edit page of the Tuesday cut at hora:minuto.
                c.Post("__EVENTTARGET", P + "GridViewCortesProgramados", "__EVENTARGUMENT", Fila(c, "GridViewCortesProgramados", "<td>Martes</td><td>" + hhmm + "</td>"));
                Assert.EndsWith("/ActualizarCorteProgramado.aspx", c.Url.AbsolutePath);
                Assert.Contains("<option selected=\"selected\" value=\"Martes\">Martes</option>", c.Html);

                // El mismo martes a la hora del otro corte ya existe; el jueves no.
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListMinuto", (minuto + 1).ToString());
                // Moving the edited cut onto the other Tuesday slot is refused as a duplicate;
                // Thursday at the original minute is then accepted.
                Assert.Equal("Dia y Hora Corte Programado ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListDia", "Jueves", P + "DropDownListMinuto", minuto.ToString());
                Assert.StartsWith("Actividad ejecutada exitosamente. ID:", c.Texto("LabelMensaje"));

                c.Get("CortesProgramados.aspx");
                Assert.Contains("<td>Jueves</td><td>" + hhmm + "</td>", c.Html);
                // The export is a bare table holding the Thursday row, with no form.
                c.PostBack(P + "LinkButtonExportarExcel");
                Assert.Contains("<table", c.Html);
                Assert.Contains("<td>Jueves</td><td>" + hhmm + "</td>", c.Html);
                Assert.DoesNotContain("<form", c.Html);
            }
        }

        /// <summary>
        /// Inserts a tank directly, then records a height and a movement for it through the web
        /// pages and loads its calibration table, checking the stored volumes by SQL.
        /// </summary>
        [Fact]
        public void InventarioCombustible_AlturasMovimientosYAforo()
        {
            // A random local tank number from 1000 to 999999, so tanks inserted on earlier runs
            // are unlikely to share it.
            int numero = Azar.Next(1000, 1000000);
            // Inserts a tank at station 1 for product 1 with volume 10000 and height 250; its new
            // id becomes the tank dropdown value.
            int idTanque = Convert.ToInt32(Conexion.Escalar("INSERT INTO Tanque (IdEstacion, NumeroTanqueLocal, IdProducto, VolumenTanque, AlturaTanque) "
                + "VALUES (1, @numero, 1, 10000, 250); SELECT LAST_INSERT_ID();", "@numero", numero));
            string tanque = idTanque.ToString();
            using (WebClient c = Ingresar("INVCO"))
            {
                Assert.Contains("href=\"MenuInventarioCombustible.aspx\"", c.Html);
                c.Get("MenuInventarioCombustible.aspx");
                Assert.Contains("href=\"AlturasTanque.aspx\"", c.Html);

                c.Get("AlturasTanque.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListTanque", tanque, P + "TextBoxFechaMedicion", "2024-05-06 07:08:09",
                    P + "TextBoxAltura", "120.5", P + "TextBoxAlturaAgua", "1.25");
                Assert.Equal("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                // An empty height is refused with the error text.
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListTanque", tanque, P + "TextBoxAltura", "");
                Assert.StartsWith("Ocurrió el siguiente error:", c.Texto("LabelMensaje"));
                c.Get("AlturasTanque.aspx");
                // Posting the tank dropdown filters the list to this tank; the row shows the
                // entered date, both heights and the USUARIO origin.
                c.PostBack(P + "DropDownListTanque", P + "DropDownListTanque", tanque);
                Assert.Contains("<td>2024-05-06 07:08:09</td><td>120.5</td><td>1.25</td><td>USUARIO</td>", c.Html);

                c.Get("MovimientosTanque.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                Assert.DoesNotContain("Descargue Veeder-Root", c.Html);
                string comentario = "Retorno calibracion " + numero;
                // The movement type value is looked up by its visible text.
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListTanque", tanque, P + "DropDownListTipoMovimiento", Opcion(c, "DropDownListTipoMovimiento", "Calibracion (retorno al tanque)"),
                    P + "TextBoxVolumen", "35.5", P + "TextBoxComentario", comentario);
                Assert.StartsWith("Actividad ejecutada exitosamente. Identificación del registro:", c.Texto("LabelMensaje"));
                c.Get("MovimientosTanque.aspx");
                c.PostBack(P + "DropDownListTanque", P + "DropDownListTanque", tanque);
                // The filtered list shows the type text, the volume, the comment carrying the tank
                // number and the USUARIO origin.
                Assert.Contains("<td>Calibracion (retorno al tanque)</td><td>35.5</td><td>" + comentario + "</td><td>USUARIO</td>", c.Html);

                c.Get("InsertarTablaAforo.aspx");
                c.PostBack(P + "DropDownListTipoOperacion", P + "DropDownListTipoOperacion", "CargueManual");
                // Each line is height;volume; the three rows total 0 + 2000 + 4100.5 = 6100.5.
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListTanque", tanque, P + "TextBoxTablaAforo", "0;0\r\n100;2000\r\n200;4100.5\r\n");
                Assert.Equal("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                // A non-numeric volume is refused; the sum still being 6100.5 shows the failed
                // load left the earlier table in place.
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListTanque", tanque, P + "TextBoxTablaAforo", "100;dos mil");
                Assert.StartsWith("Ocurrió un error. Por favor revise los datos ingresados:", c.Texto("LabelMensaje"));
                Assert.Equal(6100.5m, Convert.ToDecimal(Conexion.Escalar("SELECT SUM(Volumen) FROM TablaAforo WHERE IdTanque = @t", "@t", idTanque)));

                // Un cargue nuevo reemplaza la tabla del tanque.
                c.PostBack(P + "LinkButtonConfirmar", P + "DropDownListTanque", tanque, P + "TextBoxTablaAforo", "0;0\n250;5000");
                // This load uses bare LF separators and replaces the table: two rows summing 5000,
                // returned by CONCAT as the text "2 5000.000".
                Assert.Equal("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                Assert.Equal("2 5000.000", Conexion.TraerTabla("SELECT CONCAT(COUNT(*), ' ', SUM(Volumen)) FROM TablaAforo WHERE IdTanque = @t", "@t", idTanque).Rows[0][0]);
            }
        }
    }
}
