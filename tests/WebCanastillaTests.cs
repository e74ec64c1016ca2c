/*
 * Web tests that drive the shop pages of station 1 through WebClient, posting ASP.NET WebForms
 * postbacks and checking the HTML that comes back. Setup and some verification go straight through
 * CanastillaBL, BodegaBL, VentaBL and Conexion. Entrar signs in as the administrator and enables
 * the CANAS module. Categoria and Producto create owner-1 rows. ListarProductos, Fila and Control
 * locate a grid row and its naming container so that later postbacks can target that row's
 * controls. Test data names are built with Unico, and the assertions read LabelMensaje texts, grid
 * cells, redirect URLs and response content types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Entidades;
using IOTControl;
using IOTData;
using Wrapper.OpenXml;
using Xunit;
using static IOT.Tests.WebClient;

namespace IOT.Tests
{
    /// <summary>
    /// W19-W22, the shop (canastilla) of station 1 as the administrator, after enabling the CANAS module on
    /// the station modules page: categories, products (page, csv and Excel uploads), storerooms and stock,
    /// shop sales (made through VentaBL.insertarVentaCanastilla). Owner 1 holds the categories and products.
    /// </summary>
    public class WebCanastillaTests
    {
        /// <summary>
        /// This is the prefix ASP.NET gives controls inside the master page's content placeholder.
        /// Every posted field name and event target is P followed by the control id.
        /// </summary>
        private const string P = "ctl00$ContentPlaceHolder1$";

        /// <summary>Signed in as admin on station 1 with CANAS enabled (already there is fine).</summary>
        private static WebClient Entrar()
        {
            WebClient c = new WebClient();
            c.Ingresar();
            c.HabilitarModulo("CANAS");
            // The shop menu link appears only when CANAS is active, so this check confirms the
            // module step took effect.
            Assert.Contains("href=\"MenuCanastilla.aspx\"", c.Html);
            return c;
        }

        private static int Categoria(string nombre)
        {
            // The category is created for owner 1 directly through the business layer, with no
            // page involved.
            int id = new CanastillaBL().InsertarCategoriaProductoCanastilla(new CategoriaProductoCanastilla { IdPropietarioEDS = 1, NombreCategoria = nombre, Activo = true });
            Assert.True(id > 0);
            return id;
        }

        private static ProductoCanastilla Producto(int idCategoria, string codigo, decimal precio)
        {
            // The barcode is "B" plus the system code, the tax is 19 and the image is empty. The
            // name "Prod " plus the code is what ListarProductos filters on later.
            ProductoCanastilla producto = new ProductoCanastilla { IdPropietarioEDS = 1, IdCategoriaProducto = idCategoria, Nombre = "Prod " + codigo,
                Descripcion = "d", CodigoSistema = codigo, CodigoBarras = "B" + codigo, Precio = precio, Impuesto = 19, Activo = true, Imagen = "" };
            // The insert also takes a LogOperacion for station 1 and user 1, and returns the new
            // product id.
            producto.IdProducto = new CanastillaBL().InsertarProductoCanastilla(producto, new LogOperacion { IdEstacion = 1, IdUsuario = 1 });
            Assert.True(producto.IdProducto > 0);
            return producto;
        }

        /// <summary>Products list of one category, filtered by name.</summary>
        private static void ListarProductos(WebClient c, int idCategoria, string filtro = "")
        {
            c.Get("ProductosCanastilla.aspx");
            // The category combo is both the event target and the posted field, which selects the
            // category before the filter is applied.
            c.PostBack(P + "ComboBoxCategoriaProductoCanastilla", P + "ComboBoxCategoriaProductoCanastilla", idCategoria.ToString());
            // An empty filter lists every product of the selected category.
            c.PostBack(P + "LinkButtonFiltrar", P + "TextBoxFiltroNombre", filtro);
        }

        /// <summary>The grid row (HTML) holding the cell text.</summary>
        private static string Fila(WebClient c, string texto)
        {
            // Rows are matched non-greedily across lines, and the first row that has the text as a
            // whole cell content, such as ">Bodega X<", is chosen. First throws if no row matches.
            return Regex.Matches(c.Html, "<tr>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(">" + texto + "<")).Value;
        }

        /// <summary>Naming container (ctlNN) of the row's controls.</summary>
        private static string Control(string fila)
        {
            // This takes the first "$ctlNN$" segment of the row's control names. For example,
            // "...GridViewBodegas$ctl03$ckPrincipal" gives "ctl03". It returns an empty string
            // when the row has no such name.
            return Regex.Match(fila, "\\$(ctl\\d+)\\$").Groups[1].Value;
        }

        [Fact]
        public void Categorias_AdicionarListarActualizarYExportar()
        {
            string nombre = Unico("Categoria ");
            using (WebClient c = Entrar())
            {
                c.Get("MenuCanastilla.aspx");
                Assert.Contains("href=\"CategoriasProductoCanastilla.aspx\"", c.Html);
                c.Get("CategoriasProductoCanastilla.aspx");
                // The add button redirects to the insert page, and the following check confirms
                // the redirect.
                c.PostBack(P + "LinkButtonAdicionar");
                Assert.EndsWith("/InsertarCategoriaProductoCanastilla.aspx", c.Url.AbsolutePath);
                string[] campos = { P + "TextBoxNombreCategoria", nombre, P + "DropDownListActivo", "True" };
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.StartsWith("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                // Posting the same fields a second time reaches the duplicate-name check, and no
                // second row is added.
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.Equal("Nombre categoría ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));

                c.Get("CategoriasProductoCanastilla.aspx");
                c.PostBack(P + "LinkButtonFiltrar", P + "TextBoxFiltroNombreCategoria", nombre);
                Assert.Contains("<td>" + nombre + "</td><td>Si</td>", c.Html);
                // "Select$0" as the event argument selects the first grid row. After the name
                // filter, that row is the new category, and the update page opens with its fields
                // loaded.
                c.PostBack(P + "GridViewCategoriasProductoCanastilla", "__EVENTARGUMENT", "Select$0");
                Assert.EndsWith("/ActualizarCategoriaProductoCanastilla.aspx", c.Url.AbsolutePath);
                Assert.Equal(nombre, WebClient.CamposFormulario(c.Html)[P + "TextBoxNombreCategoria"]);
                // Renaming and deactivating together lets the next listing check both the new name
                // and "No".
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxNombreCategoria", nombre + " B", P + "DropDownListActivo", "False");
                Assert.StartsWith("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));

                c.Get("CategoriasProductoCanastilla.aspx");
                c.PostBack(P + "LinkButtonFiltrar", P + "TextBoxFiltroNombreCategoria", nombre);
                Assert.Contains("<td>" + nombre + " B</td><td>No</td>", c.Html);
                // The export returns the filtered grid as application/vnd.ms-excel markup, so the
                // renamed category must appear in the body.
                c.PostBack(P + "LinkButtonExportarExcel");
                Assert.Equal("application/vnd.ms-excel", c.TipoContenido);
                Assert.Contains(nombre + " B", c.Html);
            }
        }

        [Fact]
        public void Productos_AdicionarListarActualizar()
        {
            string categoria = Unico("Bebidas "), nombre = Unico("Gaseosa "), codigo = Unico("G");
            int idCategoria = Categoria(categoria);
            using (WebClient c = Entrar())
            {
                c.Get("InsertarProductoCanastilla.aspx");
                // The fields are a flat array of alternating name and value pairs, the form
                // PostBack takes.
                string[] campos = { P + "TextBoxNombreProducto", nombre, P + "TextBoxDescripcionProducto", "Gaseosa 400 ml", P + "TextBoxPrecioUnitario", "2500",
                    P + "TextBoxImpuesto", "19", P + "DropDownListCategoriaProductoCanastilla", idCategoria.ToString(), P + "TextBoxCodigoSistema", codigo,
                    P + "TextBoxCodigoBarras", "77" + codigo, P + "DropDownListActivo", "True", P + "DropDownListControlInventario", "False" };
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.StartsWith("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                // A second name and system code are appended after the first ones while the
                // barcode stays the same, so the rejection expected is the duplicate barcode
                // message.
                c.PostBack(P + "LinkButtonConfirmar", campos.Concat(new[] { P + "TextBoxNombreProducto", nombre + " 2", P + "TextBoxCodigoSistema", codigo + "2" }).ToArray());
                Assert.Equal("Código de Barras ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));

                ListarProductos(c, idCategoria);
                // The grid columns are system code, name, category, price, tax, active and
                // inventory control.
                Assert.Contains("<td>" + codigo + "</td><td>" + nombre + "</td><td>" + categoria + "</td><td>2500</td><td>19</td><td>Si</td><td>No</td>", c.Html);
                c.PostBack(P + "GridViewProductosCanastilla", "__EVENTARGUMENT", "Select$0");
                Assert.EndsWith("/ActualizarProductoCanastilla.aspx", c.Url.AbsolutePath);
                Assert.Equal("77" + codigo, WebClient.CamposFormulario(c.Html)[P + "TextBoxCodigoBarras"]);
                // Only the price and the inventory control are posted. The check below expects the
                // other values unchanged and the decimal price kept as 2700.5.
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxPrecioUnitario", "2700.5", P + "DropDownListControlInventario", "True");
                Assert.StartsWith("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));

                ListarProductos(c, idCategoria);
                Assert.Contains("<td>" + nombre + "</td><td>" + categoria + "</td><td>2700.5</td><td>19</td><td>Si</td><td>Si</td>", c.Html);
            }
        }

        [Fact]
        public void CargueMasivo_GuardaCadaFilaEnLaCategoriaDeSuNombre()
        {
            string categoria = Unico("Snacks "), a = Unico("A"), b = Unico("B");
            int idCategoria = Categoria(categoria);
            using (WebClient c = Entrar())
            {
                c.Get("CargueMasivoCanastilla.aspx");
                // Each CSV row is category;name;description;price;tax;system code;barcode. The
                // first row uses the category name in lower case, and the assertions still find
                // that product in the category.
                string csv = categoria.ToLower() + ";Papas " + a + ";Papas 40 g;2100.5;19;" + a + ";77" + a + "\r\n"
                    + categoria + ";Mani " + b + ";Mani 50 g;1500;0;" + b + ";77" + b + "\r\n";
                // The file goes in the upload field named FileUploadTablaAforo, together with a
                // postback of the confirm button.
                c.PostBackArchivo(P + "LinkButtonConfirmar", P + "FileUploadTablaAforo", "productos.csv", Encoding.UTF8.GetBytes(csv));
                Assert.Equal("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                ListarProductos(c, idCategoria);
                Assert.Contains("<td>" + a + "</td><td>Papas " + a + "</td><td>" + categoria + "</td><td>2100.5</td><td>19</td>", c.Html);
                Assert.Contains("<td>" + b + "</td><td>Mani " + b + "</td>", c.Html);
                // The stored barcode is checked through the business layer, which reads the saved
                // product rows directly.
                Assert.Contains(new CanastillaBL().TraerProductosCanastillaPorCategoria(idCategoria), p => p.CodigoBarras == "77" + b);

                // A repeated product and an unknown category are not saved, and the page says so.
                c.Get("CargueMasivoCanastilla.aspx");
                // One row repeats the name of product a with new codes, and the other names a
                // category that does not exist. The lines end with LF only.
                csv = categoria + ";Papas " + a + ";x;1;0;" + a + "X;1\n" + Unico("Sin categoria ") + ";Otro " + a + ";x;1;0;" + a + "Y;2\n";
                c.PostBackArchivo(P + "LinkButtonConfirmar", P + "FileUploadTablaAforo", "productos.csv", Encoding.UTF8.GetBytes(csv));
                Assert.Equal("Ocurrió un error al ejecutar la actividad.", c.Texto("LabelMensaje"));
                // After the failed upload the category still has exactly the two products from the
                // first file.
                Assert.Equal(2, new CanastillaBL().TraerProductosCanastillaPorCategoria(idCategoria).Count);
            }
        }

        [Fact]
        public void SubirProductos_ActualizaPorCodigoDeSistemaYCreaLosNuevos()
        {
            ProductoCanastilla existente = Producto(Categoria(Unico("Aseo ")), Unico("J"), 1000);
            string nuevo = Unico("N");
            byte[] libro;
            using (MemoryStream ms = new MemoryStream())
            {
                // A workbook is built in memory with the Spreadsheet wrapper. The first row
                // matches the existing product by system code with a new name and price, and the
                // second row is a new product.
                using (SpreadsheetDocument documento = SpreadsheetDocument.Create(ms, SpreadsheetDocumentType.Workbook))
                    new Spreadsheet(documento).AddTable(new[] {
                        new ProductoCanastaModel { Nombre = "Jabon " + existente.CodigoSistema, Descripcion = "Jabon 1", CodigoBarras = existente.CodigoBarras, CodigoSistema = existente.CodigoSistema, Precio = "1500", Impuesto = "19" },
                        new ProductoCanastaModel { Nombre = "Crema " + nuevo, Descripcion = "Crema", CodigoBarras = "77" + nuevo, CodigoSistema = nuevo, Precio = "800", Impuesto = "5" }
                    }, TableStyleType.Medium2, documento.WorkbookPart.Workbook);
                // The bytes are taken after the SpreadsheetDocument is disposed, which is when the
                // package is completely written to the stream.
                libro = ms.ToArray();
            }
            using (WebClient c = Entrar())
            {
                c.Get("SubirProductosCanastilla.aspx");
                c.PostBackArchivo(P + "LinkButtonImportarExcel", P + "FileUpload1", "productos.xlsx", libro);
                Assert.Equal("Se han modificado o agregado algunos productos de canasta", c.Texto("LabelMensaje"));
                List<ProductoCanastilla> productos = new CanastillaBL().TraerProductosCanastillaPorPropietarioEDS(1);
                ProductoCanastilla actualizado = productos.Single(p => p.IdProducto == existente.IdProducto);
                // The matched product gets the name in upper case and the new price, and keeps its
                // original category.
                Assert.Equal(new object[] { "JABON " + existente.CodigoSistema, 1500m, existente.IdCategoriaProducto }, new object[] { actualizado.Nombre, actualizado.Precio, actualizado.IdCategoriaProducto });
                Assert.Equal(800m, productos.Single(p => p.CodigoSistema == nuevo).Precio);

                c.PostBack(P + "LinkButtonExportarExcel");
                Assert.Equal("application/vnd.ms-excel", c.TipoContenido);
                // The export lists the new product with its name in upper case, as stored by the
                // import.
                Assert.Contains("CREMA " + nuevo, c.Html);
            }
        }

        [Fact]
        public void Bodegas_AdicionarPrincipalLimitesYAjustesDeExistencia()
        {
            string bodega = Unico("Bodega ");
            ProductoCanastilla producto = Producto(Categoria(Unico("Dulces ")), Unico("D"), 500);
            using (WebClient c = Entrar())
            {
                c.Get("BodegaCanasta.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                Assert.EndsWith("/InsertarBodegaCanasta.aspx", c.Url.AbsolutePath);
                // Island 0 is posted together with the new storeroom's name and an active flag.
                string[] campos = { P + "TextBoxNombre", bodega, P + "DropDownListIsla", "0", P + "DropDownListActivo", "True" };
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.StartsWith("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.Equal("Nombre bodega ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));

                // The new storeroom becomes the station's only main one.
                c.Get("BodegaCanasta.aspx");
                List<string> principal = new List<string>();
                // Every principal checkbox found in the grid is listed with a null value. Only the
                // new storeroom's checkbox is then given "on", so the posted form names only one
                // main storeroom.
                foreach (Match m in Regex.Matches(c.Html, "name=\"(" + Regex.Escape(P) + "GridViewBodegas\\$ctl\\d+\\$ckPrincipal)\""))
                    principal.AddRange(new[] { m.Groups[1].Value, null });
                string fila = Control(Fila(c, bodega));
                principal.AddRange(new[] { P + "GridViewBodegas$" + fila + "$ckPrincipal", "on" });
                c.PostBack(P + "LinkButtonCambios", principal.ToArray());
                Assert.Equal("Se lograron actualizar correctamente todas las bodegas", c.Texto("LabelMensaje"));
                // Station 1 must end with exactly one active main storeroom, and that storeroom
                // must be the new one.
                Assert.Single(new BodegaBL().TraerBodegasCanasta(1), b => b.Principal && b.Activo);
                Assert.Contains(new BodegaBL().TraerBodegasCanasta(1), b => b.Nombre == bodega && b.Principal);

                // Limits of the product in the storeroom, then stock adjustments checked against them.
                ListarProductos(c, producto.IdCategoriaProducto, producto.Nombre);
                // ctl02 is the naming container of the first data row of a GridView. The name
                // filter leaves the new product alone in that row.
                c.PostBack(P + "GridViewProductosCanastilla$ctl02$LinkButtonAsignarBodega");
                Assert.EndsWith("/AsignarBodegaProducto.aspx", c.Url.AbsolutePath);
                // g is the prefix of this storeroom's row controls in the assignment grid.
                string g = P + "gvBodegas$" + Control(Fila(c, bodega)) + "$";
                // This activates the product in the storeroom with a minimum of 2 and a maximum of
                // 10.
                c.PostBack(P + "LinkButtonAplicar", g + "ckActivo", "on", g + "txtMinimo", "2", g + "txtMaximo", "10");
                Assert.Equal("Se lograron actualizar correctamente todas las bodegas", c.Texto("LabelMensaje"));
                // Adding 12 to an empty stock would pass the maximum of 10 and is rejected. Adding
                // 8 then succeeds, leaving a stock of 8.
                c.PostBack(g + "LinkButtonAumentar", g + "txtNumElementos", "12");
                Assert.Equal("Al realizar este cambio incumple el stock maximo, porfavor ingrese un valor válido", c.Texto("LabelMensaje"));
                c.PostBack(g + "LinkButtonAumentar", g + "txtNumElementos", "8");
                Assert.Equal("Valor actualizado correctamente, porfavor revise", c.Texto("LabelMensaje"));

                c.Get("BodegaCanasta.aspx");
                // The Select$N argument is read from the row's own link, because the row index
                // depends on the other storerooms of station 1.
                c.PostBack(P + "GridViewBodegas", "__EVENTARGUMENT", Regex.Match(Fila(c, bodega), "Select\\$\\d+").Value);
                Assert.EndsWith("/ProductosBodega.aspx", c.Url.AbsolutePath);
                // The row shows minimum 2, maximum 10, active and stock 8.
                Assert.Contains("<td>" + producto.Nombre + "</td><td>2</td><td>10</td><td>Si</td><td>8</td>", c.Html);
                string p = P + "GridViewProductos$ctl02$";
                // Removing 7 would leave 1, which is below the minimum of 2, so it is rejected.
                // Removing 3 leaves 5.
                c.PostBack(p + "LinkButtonDisminuir", p + "txtNumElementos", "7");
                Assert.Equal("Al hacer el cambio incumple el stock minimo o maximo de la bodega principal, porfavor ingrese un valor válido", c.Texto("LabelMensaje"));
                c.PostBack(p + "LinkButtonDisminuir", p + "txtNumElementos", "3");
                Assert.Equal("Valor actualizado correctamente, porfavor revise", c.Texto("LabelMensaje"));
                Assert.Contains("<td>" + producto.Nombre + "</td><td>2</td><td>10</td><td>Si</td><td>5</td>", c.Html);
            }
        }

        [Fact]
        public void AjusteDeExistencia_FueraDeLimitesEnOtraBodegaDevuelveMenosDos()
        {
            ProductoCanastilla producto = Producto(Categoria(Unico("Varios ")), Unico("V"), 100);
            // This storeroom is on island 1 and is created directly, without becoming principal.
            int idBodega = new BodegaBL().InsertarBodegaCanasta(new BodegaCanasta { IdEstacion = 1, Nombre = Unico("Isla "), NumIsla = 1, Activo = true });
            BodegaBL bodegas = new BodegaBL();
            // The limits are set to a minimum of 1 and a maximum of 0.
            Assert.True(bodegas.InsertarProductoBodega(new ProductoBodegaModel { IdBodega = idBodega, IdProductoCanastilla = producto.IdProducto,
                StockMinimo = 1, StockMaximo = 0, Activo = true, FechaActualizacion = DateTime.Now, IdUsuario = 1, TipoActualizacion = "ACTUALIZACION" }));
            int resultado;
            // The increase of 500 is accepted with result code 0, even though the maximum is 0.
            Assert.True(bodegas.AumentarStockBodega(idBodega, producto.IdProducto, 500, 1, "AJUSTE", out resultado));
            Assert.Equal(0, resultado);
            // Removing 500 would leave 0, below the minimum of 1. The call still returns true, but
            // the result code is -2 and the stock stays at 500.
            Assert.True(bodegas.DisminuirStockBodega(idBodega, producto.IdProducto, 500, 1, "AJUSTE", out resultado));
            Assert.Equal(-2, resultado);
            Assert.Equal(500, bodegas.TraerProductosBodega(idBodega).Single().StockActual);
            // Storeroom id -1 gives result code -3.
            Assert.True(bodegas.DisminuirStockBodega(-1, producto.IdProducto, 1, 1, "AJUSTE", out resultado));
            Assert.Equal(-3, resultado);
        }

        [Fact]
        public void VentasCanastilla_ListarDetalleClienteAnularYDashboard()
        {
            ProductoCanastilla producto = Producto(Categoria(Unico("Comidas ")), Unico("C"), 2500);
            string cedula = Unico("");
            int idIslero = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Islero (IdEstacion, Cedula, Nombres, Apellidos) VALUES (1, @cedula, 'Ana', 'Rojas'); SELECT LAST_INSERT_ID();", "@cedula", cedula));
            // A random nine-digit receipt lets the search by receipt on station 1 find only this
            // sale.
            int recibo = new Random().Next(100000000, 999999999);
            // Two units at 2500 make 5000 gross, plus 950 of tax (19 percent), for a net of 5950
            // paid in cash.
            new VentaBL().insertarVentaCanastilla(new VentaCanastilla
            {
                idEstacion = 1, recibo = recibo, fechaVenta = DateTime.Now, valorBruto = 5000, impuesto = 950, valorNeto = 5950, idIslero = idIslero, numeroIslaLocal = 1,
                detalleVentaCanastilla = new List<DetalleVentaCanastilla> { new DetalleVentaCanastilla { idProductoCanastilla = producto.IdProducto,
                    nombreProducto = producto.Nombre, precioUnitario = 2500, cantidad = 2, impuesto = 950, total = 5950 } },
                pagosVenta = new List<PagoVenta> { new PagoVenta { idFormaPago = "EFECT", valor = 5950 } }
            });
            using (WebClient c = Entrar())
            {
                c.Get("MenuCanastilla.aspx");
                Assert.Contains("href=\"VentasCanastilla.aspx\"", c.Html);
                c.Get("VentasCanastilla.aspx");
                c.PostBack(P + "LinkButtonConsultarPorRecibo", P + "TextBoxRecibo", recibo.ToString());
                // The row starts with the receipt and today's date in yyyy-MM-dd format.
                Assert.Contains("<td>" + recibo + "</td><td>" + DateTime.Now.ToString("yyyy-MM-dd"), c.Html);
                // The cells following are island 1, gross 5000, 0, tax 950, net 5950 and False.
                Assert.Contains("<td>1</td><td>5000</td><td>0</td><td>950</td><td>5950</td><td>False</td>", c.Html);
                c.PostBack(P + "LinkButtonExportarExcel");
                Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", c.TipoContenido);
                // This export is an Open XML workbook, and its body starts with "PK" because the
                // file is a zip package.
                Assert.StartsWith("PK", c.Html);

                c.Get("VentasCanastilla.aspx");
                c.PostBack(P + "LinkButtonConsultarPorRecibo", P + "TextBoxRecibo", recibo.ToString());
                c.PostBack(P + "GridViewVentasCanastilla", "__EVENTARGUMENT", "Select$0");
                Assert.EndsWith("/VentaCanastilla.aspx", c.Url.AbsolutePath);
                // The islero field shows the cedula, a dash and the full name.
                Assert.Equal(cedula + " - Ana Rojas", WebClient.CamposFormulario(c.Html)[P + "TextBoxIslero"]);
                Assert.Contains("<td>" + producto.Nombre + "</td><td>2500</td><td>2</td>", c.Html);
                Assert.Contains("<td>EFECT</td><td>5950</td>", c.Html);
                // The sale list opened in another tab clears the chosen sale; this form still updates its own.
                using (WebClient otraPestana = new WebClient())
                {
                    // The cookies are copied so that both clients share one session.
                    otraPestana.Cookies.Add(c.Cookies.GetCookies(new Uri(WebClient.BaseUrl)));
                    otraPestana.Get("VentasCanastilla.aspx");
                }
                c.PostBack(P + "LinkButtonActualizarCliente", P + "TextBoxCliente", "Juan Perez");
                Assert.Equal("Actividad ejecutada exitosamente. Dato cliente actualizado.", c.Texto("LabelMensaje"));
                c.Get("VentasCanastilla.aspx");
                c.PostBack(P + "LinkButtonConsultarPorRecibo", P + "TextBoxRecibo", recibo.ToString());
                c.PostBack(P + "GridViewVentasCanastilla", "__EVENTARGUMENT", "Select$0");
                // After reopening the sale, the customer field shows the saved name and is
                // disabled.
                Assert.Matches("value=\"Juan Perez\"[^>]*disabled=\"disabled\"", c.Html);

                c.Get("DashboardCanastilla.aspx");
                // The dashboard's chart data lists the product with the quantity of 2 sold.
                Assert.Contains("['" + producto.Nombre + "', 2]", c.Html);

                c.Get("AnularVentaCanastilla.aspx");
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxIdVentaCanasta", recibo.ToString(), P + "TextBoxMotivo", "Error de digitación");
                Assert.Contains("<td>" + recibo + "</td>", c.Html);
                c.PostBack(P + "LinkButtonConfirmar");
                Assert.Equal("Se anuló la venta satisfactoriamente.", c.Texto("LabelMensaje"));
                c.Get("AnularVentaCanastilla.aspx");
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxIdVentaCanasta", recibo.ToString(), P + "TextBoxMotivo", "otra vez");
                c.PostBack(P + "LinkButtonConfirmar");
                // A second void attempt on the same receipt is refused with this message.
                Assert.Equal("Esta Venta ya está Anulada", c.Texto("LabelMensaje"));

                c.Get("DashboardCanastilla.aspx");
                // Once voided, the sale no longer counts on the dashboard.
                Assert.DoesNotContain(producto.Nombre, c.Html);
            }
        }

        [Fact]
        public void UltimasVentas_FiltranPorIslaIsleroYDias()
        {
            string cedula = Unico("");
            int idIslero = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Islero (IdEstacion, Cedula, Nombres, Apellidos) VALUES (1, @cedula, 'Eva', 'Diaz'); SELECT LAST_INSERT_ID();", "@cedula", cedula));
            // The sales are dated 20:00 yesterday, so filters that start today exclude them.
            DateTime ayer = DateTime.Today.AddDays(-1).AddHours(20);
            // Two sales are made on islands 7 and 8, with each receipt equal to its island number.
            foreach (int isla in new[] { 7, 8 })
                new VentaBL().insertarVentaCanastilla(new VentaCanastilla { idEstacion = 1, recibo = isla, fechaVenta = ayer, valorNeto = 100, idIslero = idIslero, numeroIslaLocal = isla });
            CanastillaBL bl = new CanastillaBL();
            // With no island filter and unbounded dates, both sales come back, island 8 first. The
            // cedula limits the results to this islero.
            Assert.Equal(new[] { 8, 7 }, bl.TraerUltimasVentasCanastillaPorEstacion(1, null, cedula, DateTime.MinValue, DateTime.MaxValue).Select(v => v.numeroIslaLocal));
            // The island list "2,8" keeps only island 8, and a range of yesterday's date to itself
            // still includes the 20:00 sale.
            Assert.Equal(new[] { 8 }, bl.TraerUltimasVentasCanastillaPorEstacion(1, "2,8", cedula, ayer.Date, ayer.Date).Select(v => v.numeroIslaLocal));
            Assert.Empty(bl.TraerUltimasVentasCanastillaPorEstacion(1, null, cedula, DateTime.Today, DateTime.MaxValue));
        }

        [Fact]
        public void PaginasDeCanastilla_SinModuloCANAS_CierranLaSesion()
        {
            string usuario = Unico("c");
            // This is a new station of owner 1 on which the CANAS module is never enabled.
            int idEstacion = Convert.ToInt32(Conexion.Escalar("INSERT INTO Estacion (NombreEstacion, Activo, IdPropietarioEDS) VALUES (@n, 1, 1); SELECT LAST_INSERT_ID();",
                "@n", Unico("EDS sin tienda ")));
            // The user with role PROP is linked only to that station through UsuarioEstacion.
            int idUsuario = Convert.ToInt32(Conexion.Escalar("INSERT INTO Usuario (Usuario, Clave, Nombre, Apellido, Activo, IdPropietarioEDS, IdRolUsuario) "
                + "VALUES (@u, 'c1', 'Sin', 'Tienda', 1, 1, 'PROP'); SELECT LAST_INSERT_ID();", "@u", usuario));
            Conexion.Ejecutar("INSERT INTO UsuarioEstacion (IdUsuario, IdEstacion) VALUES (@u, @e)", "@u", idUsuario, "@e", idEstacion);
            using (WebClient c = new WebClient())
            {
                c.Ingresar(usuario, "c1");
                // Sign-in lands on Home, and the menu has no shop link.
                Assert.EndsWith("/Home.aspx", c.Url.AbsolutePath);
                Assert.DoesNotContain("href=\"MenuCanastilla.aspx\"", c.Html);
                foreach (string pagina in new[] { "MenuCanastilla.aspx", "ProductosCanastilla.aspx", "InsertarBodegaCanasta.aspx", "VentasCanastilla.aspx" })
                {
                    // The user signs in again before each page, because every shop page is
                    // expected to end the session by redirecting to Default.aspx.
                    c.Ingresar(usuario, "c1");
                    c.Get(pagina);
                    Assert.EndsWith("/Default.aspx", c.Url.AbsolutePath);
                }
            }
        }
    }
}
