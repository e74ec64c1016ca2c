/*
 * Checks fuel sales, shop, shift, cut and receipt-copy reports of the served web application
 * against data each test seeds, logged in through a WebClient. CrearEscenario inserts island,
 * dispenser, position, tank, grade, attendant and an eight-hour shift for station 1 on a
 * far-future day derived from a random suffix; Vender and VenderCanasta then add fuel and shop
 * sales inside that shift through VentaBL. The tests post report forms for that day or shift and
 * search the HTML for rows built by Fila. A last test checks the long-range message and an empty
 * report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Entidades;
using IOTControl;
using IOTData;
using Xunit;

namespace IOT.Tests
{
    /// <summary>
    /// W33/W34 against the served app as the administrator (station 1): fuel sales reports and shift
    /// and cut reports, rendered by the ReportViewer stand-in as HTML tables. Each test adds its own
    /// equipment and attendant to station 1 with a shift on a day of its own far in the future, and
    /// its sales come in through VentaBL, so the reports of that day hold only its data.
    /// </summary>
    public class WebReportesTests
    {
        /// <summary>
        /// Prefix of the ASP.NET names of controls inside the content placeholder; posted fields
        /// and event targets are P plus the control's ID.
        /// </summary>
        private const string P = "ctl00$ContentPlaceHolder1$";

        /// <summary>
        /// What CrearEscenario made and the tests match against: local position number, attendant
        /// and shift ids, suffix, the attendant's printed full name and the shift's opening time.
        /// </summary>
        private class Escenario
        {
            public int Posicion, IdIslero, IdTurno;
            public string Sufijo, Islero;
            public DateTime Apertura;
            /// <summary>
            /// Opening day in the yyyy-MM-dd form the report cells use.
            /// </summary>
            public string Dia { get { return Apertura.ToString("yyyy-MM-dd"); } }
        }

        /// <summary>Island, dispenser, position, tank of Gasolina Corriente, grade 1 and an attendant whose shift ran 06:00-14:00.</summary>
        private static Escenario CrearEscenario()
        {
            Escenario e = new Escenario { Sufijo = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper() };
            // A day 0 to 19999 days after 2040-01-01, opening at 06:00.
            e.Apertura = new DateTime(2040, 1, 1).AddDays(Math.Abs(e.Sufijo.GetHashCode()) % 20000).AddHours(6);
            // Next local island number is the station's highest plus one, computed in the insert;
            // LAST_INSERT_ID returns its id.
            int idIsla = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Isla (IdEstacion, NumeroIslaLocal) SELECT 1, COALESCE(MAX(NumeroIslaLocal), 0) + 1 FROM Isla WHERE IdEstacion = 1; SELECT LAST_INSERT_ID();"));
            string idDispensador = "R-" + e.Sufijo;
            Conexion.Ejecutar("INSERT INTO Dispensador (IdDispensador, IdEstacion, IdIsla, NumeroDispensadorLocal) "
                + "SELECT @d, 1, @isla, COALESCE(MAX(NumeroDispensadorLocal), 0) + 1 FROM Dispensador WHERE IdEstacion = 1", "@d", idDispensador, "@isla", idIsla);
            // Position numbers are counted across all dispensers of station 1, since sales address
            // positions by this local number.
            e.Posicion = Convert.ToInt32(Conexion.Escalar(
                "SELECT COALESCE(MAX(p.NumeroPosicionLocal), 0) + 1 FROM Posicion p JOIN Dispensador d ON d.IdDispensador = p.IdDispensador WHERE d.IdEstacion = 1"));
            int idPosicion = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Posicion (IdDispensador, NumeroPosicionLocal, NumeroGrados) VALUES (@d, @n, 1); SELECT LAST_INSERT_ID();", "@d", idDispensador, "@n", e.Posicion));
            // Tank of product 1, printed in reports as Gasolina Corriente.
            int idTanque = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Tanque (IdEstacion, NumeroTanqueLocal, IdProducto) SELECT 1, COALESCE(MAX(NumeroTanqueLocal), 0) + 1, 1 FROM Tanque WHERE IdEstacion = 1; "
                + "SELECT LAST_INSERT_ID();"));
            // Grade 1 links the position to this tank at price level 1.
            Conexion.Ejecutar("INSERT INTO Grado (IdPosicion, NumeroGradoLocal, IdTanque, IdNivelPrecio) VALUES (@p, 1, @t, 1)", "@p", idPosicion, "@t", idTanque);
            // The surname carries the suffix so the attendant's full name is unique per test.
            e.IdIslero = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Islero (IdEstacion, Cedula, Nombres, Apellidos) VALUES (1, @cedula, 'Rosa', @apellido); SELECT LAST_INSERT_ID();",
                "@cedula", e.Sufijo, "@apellido", "Pinto" + e.Sufijo));
            // The full name as the reports print it.
            e.Islero = "Rosa Pinto" + e.Sufijo;
            // Shift with local id 7 from 06:00 to 14:00; shift lists show it as "7;attendant
            // id;name;time".
            e.IdTurno = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Turno (IdEstacion, IdTurnoLocal, IdIsla, IdIslero, FechaApertura, FechaCierre) VALUES (1, 7, @isla, @i, @apertura, @cierre); "
                + "SELECT LAST_INSERT_ID();", "@isla", idIsla, "@i", e.IdIslero, "@apertura", e.Apertura, "@cierre", e.Apertura.AddHours(8)));
            return e;
        }

        /// <summary>Sale of pDinero at 10000 a gallon starting pHora hours after the shift opened; meter readings from pLectura.</summary>
        private static int Vender(Escenario e, int pHora, decimal pDinero, decimal pLectura, List<PagoVenta> pPagos = null)
        {
            // pHora 1 starts at 07:00 and ends at 07:02, the time the reports print.
            DateTime inicio = e.Apertura.AddHours(pHora);
            // Meter readings run from pLectura to pLectura plus the volume, and money meters are
            // readings times 10000; sales of 25000 from 1000 then 40000 from 1002.5 keep the
            // meters continuous, 1000 to 1006.5.
            return new VentaBL().insertarVenta(new Venta
            {
                idEstacion = 1, numeroPosicionLocal = e.Posicion, numeroGradoLocal = 1, idIslero = e.IdIslero,
                fechaInicial = inicio, fechaFinal = inicio.AddMinutes(2), precio = 10000m, dinero = pDinero, volumen = pDinero / 10000m,
                volumenInicial = pLectura, volumenFinal = pLectura + pDinero / 10000m, dineroInicial = pLectura * 10000m,
                dineroFinal = (pLectura + pDinero / 10000m) * 10000m, placa = "R" + e.Sufijo.Substring(0, 5), idTipoTransaccion = "EFEC", pagosVenta = pPagos
            }, 0, 0);
        }

        /// <summary>
        /// Shop sale in the shift: one item of pTotal, with pImpuesto of tax, paid in cash. The line carries no
        /// name of its own: the reports show the product's ("Gaseosa " + sufijo).
        /// </summary>
        private static void VenderCanasta(Escenario e, decimal pTotal, decimal pImpuesto)
        {
            // A new product per call carries the name the reports show, since the sale line's own
            // name is empty.
            int idProducto = Convert.ToInt32(Conexion.Escalar("INSERT INTO ProductoCanastilla (IdPropietarioEDS, IdCategoriaProductoCanastilla, NombreProducto) "
                + "VALUES (1, 0, @n); SELECT LAST_INSERT_ID();", "@n", "Gaseosa " + e.Sufijo));
            // Shop sale at 09:00 with receipt 1, attached to the shift by its start time.
            new VentaBL().insertarVentaCanastilla(new VentaCanastilla
            {
                idEstacion = 1, recibo = 1, fechaVenta = e.Apertura.AddHours(3), idIslero = e.IdIslero, fechaInicioTurno = e.Apertura,
                valorBruto = pTotal - pImpuesto, impuesto = pImpuesto, valorNeto = pTotal,
                detalleVentaCanastilla = new List<DetalleVentaCanastilla> { new DetalleVentaCanastilla { idProductoCanastilla = idProducto, nombreProducto = "",
                    cantidad = 1, precioUnitario = pTotal, impuesto = pImpuesto, total = pTotal } },
                pagosVenta = new List<PagoVenta> { new PagoVenta { idFormaPago = "EFECT", valor = pTotal } }
            });
        }


        /// <summary>A report row that starts with these cells.</summary>
        private static string Fila(params object[] celdas)
        {
            return "<tr><td>" + string.Join("</td><td>", celdas) + "</td>";
        }

        [Fact]
        public void VentasCombustible_ReportesPorFechasVendedorTurnoYRecibo()
        {
            Escenario e = CrearEscenario();
            // 2.5 gallons in cash at 07:02.
            int r1 = Vender(e, 1, 25000m, 1000m);
            // 4 gallons at 08:02 paid with the MPAGO form and a suffixed reference; the two sales
            // total 6.5 gallons and 65000.
            int r2 = Vender(e, 2, 40000m, 1002.5m, new List<PagoVenta> { new PagoVenta { idFormaPago = "MPAGO", valor = 40000m, referenciaPago = "QR" + e.Sufijo } });
            VenderCanasta(e, 11900m, 1900m);
            // A 20000 recharge at 10:00 of the shift, written directly to the table the
            // consolidated report reads.
            Conexion.Ejecutar("INSERT INTO TransaccionPuntored (IdEstacion, IdIslero, FechaInicioTurno, Fecha, TipoTransaccion, Valor) VALUES (1, @i, @t, @f, 'Recarga', 20000)",
                "@i", e.IdIslero, "@t", e.Apertura, "@f", e.Apertura.AddHours(4));
            string dia = e.Dia;
            // Date-time range for pages with TexBox... fields.
            string[] horas = { P + "TexBoxFechaIni", dia + " 00:00:00", P + "TexBoxFechaFin", dia + " 23:59:59" };
            // Date range plus the attendant filter for the per-seller pages.
            string[] vendedor = { P + "TextBoxFechaInicial", dia, P + "TextBoxFechaFinal", dia, P + "DropDownListIslero", e.IdIslero.ToString() };
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                c.HabilitarModulo("RFULL");

                c.Get("ReporteDetalleVentasCombustible.aspx");
                c.PostBack(P + "LinkButtonConsultar", horas);
                Assert.Contains("<th>EDS</th><td>EDS Principal</td>", c.Html);
                // Cells: receipt, end time, position, grade, product, attendant, price, volume,
                // money.
                Assert.Contains(Fila(r1, dia + " 07:02:00", e.Posicion, 1, "Gasolina Corriente", e.Islero, "10000.000", "2.500", "25000.000"), c.Html);
                Assert.Contains(Fila(r2, dia + " 08:02:00"), c.Html);

                c.Get("ReporteVentasCombustibleIslero.aspx");
                Assert.Contains("<option value=\"0\">Todos</option>", c.Html);
                c.PostBack(P + "LinkButtonConsultar", vendedor);
                // The seller header prints cedula, a dash, then the full name.
                Assert.Contains("<th>Vendedor</th><td>" + e.Sufijo + "-" + e.Islero + "</td>", c.Html);
                Assert.Contains(Fila(e.Islero, "Gasolina Corriente", 2, "6.500", "65000.000"), c.Html);

                c.Get("ReporteDetalleVentasCombustibleIslero.aspx");
                c.PostBack(P + "LinkButtonConsultar", vendedor);
                Assert.Contains(Fila(r2, dia + " 08:02:00", e.Posicion, 1, "Gasolina Corriente", e.Islero, "10000.000", "4.000", "40000.000"), c.Html);

                c.Get("ReporteDetalleVentasCombustibleCanastaIslero.aspx");
                c.PostBack(P + "LinkButtonConsultar", vendedor);
                Assert.Contains(Fila("Combustible", 2, "65000.000"), c.Html);
                Assert.Contains(Fila("Canastilla", 1, "11900.000"), c.Html);
                Assert.Contains(Fila("Gaseosa " + e.Sufijo, "1.000", "11900.000"), c.Html);
                // Cash is 25000 of fuel plus 11900 of shop = 36900; the 40000 sale was paid
                // otherwise.
                Assert.Contains(Fila("Efectivo", "36900.000"), c.Html);
                // The shop receipt row: number 1, 10000 before tax, 1900 tax, 11900 total.
                Assert.Contains(Fila(1, "10000.000", "1900.000", "11900.000"), c.Html);

                c.Get("ReporteResumenVentasEDS.aspx");
                c.PostBack(P + "LinkButtonConsultar", horas);
                Assert.Contains(Fila("Mercado Pago QR", 1, "40000.000"), c.Html);
                Assert.Contains(Fila("Contado", 2, "6.500", "65000.000"), c.Html);

                c.Get("ReporteResumenVentasEDSPorDia.aspx");
                // Opening and closing shift lists are each filled from their own date box.
                c.PostBack(P + "LinkButtonObtenerTurnos", P + "TextBoxFecha", dia);
                c.PostBack(P + "LinkButtonObtenerTurnos1", P + "TextBoxFecha1", dia);
                // The option text ends with the shift's 14:00 close.
                Assert.Contains(">7;" + e.IdIslero + ";" + e.Islero + ";" + dia + " 14:00:00<", c.Html);
                c.PostBack(P + "LinkButtonConsultar", P + "DropDownListTurnoApertura", e.IdTurno.ToString(), P + "DropDownListTurnoCierre", e.IdTurno.ToString());
                Assert.Contains("<th>Fecha inicio</th><td>" + dia + " 06:00:00</td>", c.Html);
                Assert.Contains(Fila(dia + " 06:00:00", e.Islero, 2, "6.500", "65000.000"), c.Html);

                c.Get("ReporteComprobanteDiarioVentasCombustible.aspx");
                c.PostBack(P + "LinkButtonConsultar", horas);
                // Count of sales followed by the first and last receipt.
                Assert.Contains(Fila(2, r1, r2), c.Html);
                Assert.Contains(Fila("Gasolina Corriente", "6.500", "65000.000"), c.Html);

                c.Get("ReporteLecturasElectronicas.aspx");
                c.PostBack(P + "LinkButtonConsultar", horas);
                // Meters 1000 to 1006.5: 6.5 by meter, 6.5 sold, 0 difference.
                Assert.Contains(Fila(e.Posicion, "Gasolina Corriente", "1000.000", "1006.500", "6.500", "6.500", "0.000"), c.Html);

                c.Get("ReporteVentasMercadoPago.aspx");
                c.PostBack(P + "LinkButtonConsultar", horas);
                Assert.Contains(Fila(r2, dia + " 08:02:00", e.Posicion, "Gasolina Corriente", "4.000", "40000.000", "QR" + e.Sufijo), c.Html);
                // The cash sale r1 is absent from the MPAGO report.
                Assert.DoesNotContain(Fila(r1, dia), c.Html);

                c.Get("ReporteConsolidadoPuntored.aspx");
                // "-2" selects every attendant.
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxFechaInicial", dia, P + "TextBoxFechaFinal", dia, P + "DropDownListIslero", "-2");
                Assert.Contains(Fila(e.Islero, "Recarga", 1, "20000.000"), c.Html);
                // The image button CheckTurno posts its click coordinates, switching the page to
                // filter by shift.
                c.Post(P + "CheckTurno.x", "3", P + "CheckTurno.y", "3");
                c.PostBack(P + "LinkButtonObtenerTurnos", P + "TextBoxFechaTurno", dia);
                c.PostBack(P + "LinkButtonConsultar", P + "DropDownListTurno", e.IdTurno.ToString());
                Assert.Contains("<th>Filtro</th><td>Turno: " + dia + " 06:00:00</td>", c.Html);
                Assert.Contains(Fila(e.Islero, "Recarga", 1, "20000.000"), c.Html);

                c.Get("ReporteEficienciaPorFlujoCombustible.aspx");
                // The efficiency page shows its row on load, without a query.
                Assert.Contains("<td>" + e.Posicion + "</td><td>Gasolina Corriente</td><td>2.00</td><td>1.63</td>", c.Html);

                // Copy of a receipt, from the sale's detail page.
                c.Get("Ventas.aspx");
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxRecibo", r1.ToString(), P + "TextBoxFechaInicial", dia, P + "TextBoxFechaFinal", dia);
                // The Select$n argument of the grid row that holds r1 is read from the HTML.
                c.PostBack(P + "GridViewVentas", "__EVENTARGUMENT", Regex.Match(c.Html, ">" + r1 + "<.*?(Select\\$\\d+)", RegexOptions.Singleline).Groups[1].Value);
                c.PostBack(P + "LinkButtonCopiaRecibo");
                Assert.EndsWith("/ReporteCopiaReciboVentaCombustible.aspx", c.Url.AbsolutePath);
                Assert.Contains(Fila(r1, dia + " 07:02:00", e.Posicion, "Gasolina Corriente", "10000.000", "2.500", "25000.000"), c.Html);
                Assert.Contains(Fila("Efectivo", "25000.000"), c.Html);
            }
        }

        [Fact]
        public void TurnosYCortes_ReportesDelTurnoYDelCorte()
        {
            Escenario e = CrearEscenario();
            // 3 gallons at 07:00, meters 500 to 503.
            Vender(e, 1, 30000m, 500m);
            // 1 gallon at 11:00, meters 503 to 504; with the first sale, 4 gallons and 40000.
            Vender(e, 5, 10000m, 503m);
            VenderCanasta(e, 5000m, 0m);
            // A 15000 deposit at 12:00 in the shift, listed in the shift report.
            new VentaBL().insertarConsignacion(new ConsignacionTurno { IdEstacion = 1, IdIslero = e.IdIslero, FechaInicioTurno = e.Apertura,
                FechaConsignacion = e.Apertura.AddHours(6), Valor = 15000m });
            // Cuts of the day: 06:00-10:00 and 10:00-14:00 closed, and one still open.
            EstacionBL estacionBL = new EstacionBL();
            Assert.True(estacionBL.insertarCorteByEstacion(new Cortes { IdEstacion = 1, FechaApertura = e.Apertura, FechaCierre = e.Apertura.AddHours(4) }));
            Assert.True(estacionBL.insertarCorteByEstacion(new Cortes { IdEstacion = 1, FechaApertura = e.Apertura.AddHours(4), FechaCierre = e.Apertura.AddHours(8) }));
            Assert.True(estacionBL.insertarCorteByEstacion(new Cortes { IdEstacion = 1, FechaApertura = e.Apertura.AddHours(8) }));
            string dia = e.Dia;
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                c.HabilitarModulo("RFULL");

                c.Get("ReporteConsolidadoTurno.aspx");
                c.PostBack(P + "LinkButtonObtenerTurnos", P + "TextBoxFecha", dia);
                // The shift option shows local id, attendant id, name and opening time.
                Assert.Contains("<option value=\"" + e.IdTurno + "\">7;" + e.IdIslero + ";" + e.Islero + ";06:00:00</option>", c.Html);
                c.PostBack(P + "LinkButtonConsultar", P + "DropDownListTurno", e.IdTurno.ToString());
                Assert.Contains("<th>Islero</th><td>" + e.Islero + "</td>", c.Html);
                Assert.Contains(Fila("Gasolina Corriente", 2, "4.000", "40000.000"), c.Html);
                Assert.Contains(Fila("Efectivo", "40000.000"), c.Html);
                Assert.Contains(Fila(1, "5000.000"), c.Html);
                Assert.Contains(Fila(1, "15000.000"), c.Html);
                Assert.Contains(Fila(e.Posicion, "Gasolina Corriente", 2, "4.000", "40000.000"), c.Html);

                c.Get("ReporteDetalleVentasCanastaTurno.aspx");
                c.PostBack(P + "LinkButtonObtenerTurnos", P + "TextBoxFecha", dia);
                c.PostBack(P + "LinkButtonConsultar", P + "DropDownListTurno", e.IdTurno.ToString());
                Assert.Contains(Fila(1, dia + " 09:00:00", "Gaseosa " + e.Sufijo, 1, "5000.000", "0.000", "5000.000"), c.Html);

                // The cut that closed at 10:00 holds only the first sale; no cut closed at 11:00: an empty report.
                c.Get("ReporteCorte.aspx");
                // The cut is chosen by its closing time.
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxFecha", dia, P + "DropDownListCorte", "10:00");
                Assert.Contains(Fila("Gasolina Corriente", 1, "3.000", "30000.000"), c.Html);
                Assert.Contains(Fila(e.Posicion, 1, "Gasolina Corriente", 1, "3.000", "30000.000"), c.Html);
                c.PostBack(P + "LinkButtonConsultar", P + "TextBoxFecha", dia, P + "DropDownListCorte", "11:00");
                // An empty table with only its header, and no message.
                Assert.Contains("<caption>DataSetResumenCorte</caption><tr><th>NombreProducto</th><th>NumeroVentas</th><th>Volumen</th><th>Dinero</th></tr></table>", c.Html);
                Assert.Equal("", c.Texto("LabelMensaje"));

                // The day's cut list offers the closed cuts only.
                c.Get("ReporteCorteDia.aspx");
                // Changing the date posts back and fills the cut list.
                c.PostBack(P + "TextBoxFecha", P + "TextBoxFecha", dia);
                // Options look like "number - start - end"; the open cut is not among them.
                MatchCollection cortes = Regex.Matches(c.Html, "<option value=\"(\\d+)\">\\d+ - [^<]+ - [^<]+</option>");
                Assert.Equal(2, cortes.Count);
                // The second option is the 10:00-14:00 cut, holding only the 11:00 sale.
                c.PostBack(P + "LinkButtonConsultar", P + "DropDownListCorte", cortes[1].Groups[1].Value);
                Assert.Contains(Fila("Gasolina Corriente", 1, "1.000", "10000.000"), c.Html);
                // Meters 503 to 504 and money meters 5030000 to 5040000, which are 503 and 504
                // times 10000.
                Assert.Contains(Fila(e.Posicion, 1, "Gasolina Corriente", "503.000", "504.000", "5030000.000", "5040000.000"), c.Html);
            }
        }

        [Fact]
        public void RangoLargoMuestraSuMensajeYRangoSinVentasUnReporteVacio()
        {
            DateTime dia = new DateTime(2039, 6, 1);
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                c.Get("ReporteVentasMercadoPago.aspx");
                // 2039-06-01 to 2039-07-15 spans 44 days, over the 31-day limit, so no report is
                // rendered.
                c.PostBack(P + "LinkButtonConsultar", P + "TexBoxFechaIni", "2039-06-01 00:00:00", P + "TexBoxFechaFin", "2039-07-15 00:00:00");
                Assert.Equal("El rango de fechas no puede ser superior a 31 días", c.Texto("LabelMensaje"));
                Assert.DoesNotContain("<caption>", c.Html);

                c.Get("ReporteDetalleVentasCombustible.aspx");
                // A day in 2039 falls before every scenario day (2040 onwards), so the report
                // renders with its 13 headers and no rows.
                c.PostBack(P + "LinkButtonConsultar", P + "TexBoxFechaIni", "2039-06-01 00:00:00", P + "TexBoxFechaFin", "2039-06-01 23:59:59");
                Assert.Equal("", c.Texto("LabelMensaje"));
                Assert.Matches("<caption>DataSetReporteDetalleVentasCombustible</caption><tr>(<th>\\w+</th>){13}</tr></table>", c.Html);
            }
        }
    }
}
