/*
 * Covers the IOTControl jobs used by the example client that the other test classes leave out,
 * grouped by the L-numbered sections below. Each test builds its own scenario with
 * VentaTests.CrearEstacion and seeds any extra rows with raw SQL through Id or Conexion. It then
 * drives VentaBL, EstacionBL or CreditoBL and asserts on returned models, DataSets and balances.
 * Worked figures in the tests (balances, totals, local sale numbers) follow from the amounts each
 * test inserts, so changing an amount means redoing the arithmetic in its assertions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Entidades;
using IOTControl;
using IOTData;
using IOTMensajes;
using Xunit;

namespace IOT.Tests
{
    /// <summary>
    /// Trabajos de IOTControl que llama examples/IOTControlExample y que no cubren CreditoTests,
    /// EstacionTests ni VentaTests. Cada prueba crea su estacion con VentaTests.CrearEstacion (isla,
    /// dispensador, posicion 1, tanque de Corriente, grado 1, islero con turno abierto).
    /// </summary>
    public class LibraryJobsTests
    {
        /// <summary>
        /// Ten hex characters; used for plates, identifiers, IMEIs, MACs, barcodes and cedulas so
        /// that rows from repeated runs do not collide.
        /// </summary>
        private static string Sufijo()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>
        /// Appends SELECT LAST_INSERT_ID(), so the last statement in pSql must be the insert whose
        /// key is wanted; the parameters are passed through to Escalar unchanged.
        /// </summary>
        private static int Id(string pSql, params object[] pParametros)
        {
            return Convert.ToInt32(Conexion.Escalar(pSql + "; SELECT LAST_INSERT_ID();", pParametros));
        }

        /// <summary>Cliente del propietario con cuenta de saldo pSaldo, vehiculo de placa pPlaca e identificador BANDA (clave 4321).</summary>
        private static string CrearCredito(int pIdPropietario, decimal pSaldo, string pPlaca, out int pIdCuenta)
        {
            // Every client shares NIT 900111222; only the name, which carries the plate, tells
            // them apart.
            int idCliente = Id("INSERT INTO ClienteEDS (IdPropietarioEDS, Nombre, NIT) VALUES (@p, @nombre, '900111222')", "@p", pIdPropietario, "@nombre", "Flota " + pPlaca);
            pIdCuenta = Id("INSERT INTO CuentaClienteEDS (IdClienteEDS, Nombre, Saldo) VALUES (@c, 'Cuenta', @saldo)", "@c", idCliente, "@saldo", pSaldo);
            int idVehiculo = Id("INSERT INTO Vehiculo (IdPropietarioEDS, IdClienteEDS, IdCuentaClienteEDS, Placa) VALUES (@p, @c, @cuenta, @placa)",
                "@p", pIdPropietario, "@c", idCliente, "@cuenta", pIdCuenta, "@placa", pPlaca);
            // "ID-" plus 10 hex characters; with key 4321 this is what requests present.
            string identificador = "ID-" + Sufijo();
            Conexion.Ejecutar("INSERT INTO Identificador (IdVehiculo, IdPropietarioEDS, IdTipoIdentificador, IdentificadorWeb, Clave) VALUES (@v, @p, 'BANDA', @id, '4321')",
                "@v", idVehiculo, "@p", pIdPropietario, "@id", identificador);
            return identificador;
        }

        private static decimal Saldo(int pIdCuenta)
        {
            return Convert.ToDecimal(Conexion.Escalar("SELECT Saldo FROM CuentaClienteEDS WHERE IdCuentaClienteEDS = @id", "@id", pIdCuenta));
        }

        private static string Placa()
        {
            // "P" plus five upper-case hex characters gives a 6-character plate.
            return "P" + Sufijo().Substring(0, 5).ToUpper();
        }

        // ------------------------------------------------------------ L03 / L06

        [Fact]
        public void CompraCanastilla_IdentificadorDeUnPropietarioDeLaRed()
        {
            // Two owners linked through PropietarioEDSRed: the station belongs to the first, while
            // the credit lives under the second.
            int propietario = Id("INSERT INTO PropietarioEDS (NombrePropietario) VALUES ('Propietario con red')");
            int propietarioRed = Id("INSERT INTO PropietarioEDS (NombrePropietario) VALUES ('Propietario de la red')");
            Conexion.Ejecutar("INSERT INTO PropietarioEDSRed (IdPropietarioEDS, IdPropietarioEDSRed) VALUES (@p, @r)", "@p", propietario, "@r", propietarioRed);
            int estacion = Id("INSERT INTO Estacion (NombreEstacion, IdPropietarioEDS) VALUES ('EDS red', @p)", "@p", propietario);
            int idCuenta;
            string identificador = CrearCredito(propietarioRed, 50000m, Placa(), out idCuenta);

            RespuestaAutorizacionCreditoCanastaModel respuesta = new CreditoBL().SolicitarAutorizacionCanastillaOnLine(estacion, identificador, 1, DateTime.Now, "BANDA", "4321", 20000m);

            // El primer intento (propietario de la estacion) no conoce el identificador; el de la red lo autoriza.
            Assert.True(respuesta.autorizado);
            Assert.Equal("AUTO", respuesta.IdEstadoAutorizacion);
            Assert.Equal("Autorizado", respuesta.Mensaje);
            Assert.Equal(30000m, Saldo(idCuenta));
            // A zero amount is rejected as "Valor no valido" even for the same valid identifier
            // and key.
            Assert.Equal("Valor no valido", new CreditoBL().SolicitarAutorizacionCanastillaOnLine(estacion, identificador, 1, DateTime.Now, "BANDA", "4321", 0m).Mensaje);
        }

        // ------------------------------------------------------------ L11

        [Fact]
        public void MensajeVentaYVentaBeagle_SeGuardanUnaVez()
        {
            VentaTests.Escenario e = VentaTests.CrearEstacion();
            VentaBL ventaBL = new VentaBL();
            Venta v = VentaTests.NuevaVenta(e, 20000m);
            MensajeVenta mensaje = new MensajeVenta
            {
                idEstacion = e.IdEstacion, numeroPosicionLocal = 1, numeroGradoLocal = 1, idIslero = e.IdIslero, fechaInicial = v.fechaInicial,
                fechaFinal = v.fechaFinal, volumen = 2m, dinero = 20000m, precio = 10000m, idTipoTransaccion = "EFEC", placa = "ABC123"
            };

            // The first sale of a fresh station gets local id 1, which insertarVenta writes back
            // into the message.
            Assert.True(ventaBL.insertarVenta(mensaje));
            Assert.Equal(1, mensaje.idVentaLocal);

            VentaBeagleModel beagle = new VentaBeagleModel
            {
                IdEstacion = e.IdEstacion, IdDispensador = e.IdDispensador, NumeroPosicionLocal = 1, NumeroGradoLocal = 1,
                FechaInicial = v.fechaInicial.AddMinutes(10), FechaFinal = v.fechaInicial.AddMinutes(12), Volumen = 1m, Dinero = 10000m, Precio = 10000m
            };
            // Inserting the same Beagle sale twice returns local id 2 both times, so the duplicate
            // does not create a third sale.
            Assert.Equal(2, ventaBL.insertarVentaBeagle(beagle));
            Assert.Equal(2, ventaBL.insertarVentaBeagle(beagle));
            VentaResumida recuperada = ventaBL.TraerVentaResumida(ventaBL.TraerVentaResumidaPorIdVentaLocal(e.IdEstacion, 2).Single().IdVenta);
            // The Beagle sale is flagged as recovered, and although the model carries no islero,
            // the stored sale has the scenario's islero.
            Assert.True(recuperada.EsRecuperada);
            Assert.Equal(e.IdIslero, recuperada.IdIslero);
            // The station's sale counter stands at 2 after one regular sale and one deduplicated
            // Beagle sale.
            Assert.Equal(2, new EstacionBL().traerIdVenta(e.IdEstacion));
        }

        [Fact]
        public void PresetYProgramacionDeLaTerminal_SeEnlazanALaVenta()
        {
            VentaTests.Escenario e = VentaTests.CrearEstacion();
            VentaBL ventaBL = new VentaBL();

            // The preset gives only local numbers; the stored row should resolve them to the
            // scenario's IdPosicion and IdGrado and default the transaction type to EFEC.
            int idPreset = ventaBL.insertarProgramacion(new MensajePreset
            {
                idEstacion = e.IdEstacion, numeroTerminalLocal = 1, numeroPosicionLocal = 1, numeroGradoLocal = 1, idIslero = e.IdIslero,
                fechaInicioTurno = e.AperturaTurno, tipoProgramacion = "DINERO", valorProgramado = 50000m, placa = "XYZ987"
            });
            DataRow preset = Conexion.TraerTabla("SELECT IdPosicion, IdGrado, IdTipoTransaccion FROM ProgramacionVenta WHERE IdProgramacionVenta = @id", "@id", idPreset).Rows[0];
            Assert.Equal(e.IdPosicion, Convert.ToInt32(preset["IdPosicion"]));
            Assert.Equal(e.IdGrado, Convert.ToInt32(preset["IdGrado"]));
            Assert.Equal("EFEC", preset["IdTipoTransaccion"].ToString());

            // Terminal programming 7 on terminal 1 is stored first, so the sale inserted next with
            // (7, 1) can be linked to it.
            Assert.True(ventaBL.insertarProgramacionVenta(new ProgramacionVenta
            {
                IdEstacion = e.IdEstacion, IdProgramacionTerminal = 7, NumeroTerminalLocal = 1, IdTipoProgramacion = "DINERO", ValorProgramado = 30000m,
                NumeroPosicionLocal = 1, NumeroGradoLocal = 1, IdTipoTransaccion = "EFEC", IdIslero = e.IdIslero, FechaInicioTurno = e.AperturaTurno, Precio = 10000m
            }));
            // insertarVenta returns the local receipt number, which is then mapped to the global
            // IdVenta.
            int recibo = ventaBL.insertarVenta(VentaTests.NuevaVenta(e, 30000m), 7, 1);
            int idVenta = ventaBL.TraerVentaResumidaPorIdVentaLocal(e.IdEstacion, recibo)[0].IdVenta;

            ProgramacionVenta programacion = ventaBL.traerProgramacionVenta(idVenta);
            Assert.Equal(7, programacion.IdProgramacionTerminal);
            Assert.Equal(30000m, programacion.ValorProgramado);
            Assert.Equal(e.IdGrado, programacion.IdGrado);
        }

        [Fact]
        public void Turno_ConsignacionResumenYUltimasVentas()
        {
            VentaTests.Escenario e = VentaTests.CrearEstacion();
            VentaBL ventaBL = new VentaBL();
            // A 20000 sale with no explicit payments, then a 30000 sale split into 10000 EFECT and
            // 20000 TARJE.
            ventaBL.insertarVenta(VentaTests.NuevaVenta(e, 20000m), 0, 0);
            Venta tarjeta = VentaTests.NuevaVenta(e, 30000m);
            tarjeta.pagosVenta = new List<PagoVenta> { new PagoVenta { idFormaPago = "EFECT", valor = 10000m }, new PagoVenta { idFormaPago = "TARJE", valor = 20000m } };
            ventaBL.insertarVenta(tarjeta, 0, 0);

            Assert.True(ventaBL.insertarConsignacion(new ConsignacionTurno { IdEstacion = e.IdEstacion, IdIslero = e.IdIslero, FechaInicioTurno = e.AperturaTurno, Valor = 25000m, Referencia = "SOBRE-1" }) > 0);

            DataSet resumen = ventaBL.traerResumenTurno(e.IdIslero, e.AperturaTurno, e.IdEstacion);
            // Two sales totalling 20000 + 30000 = 50000.
            Assert.Equal(2, Convert.ToInt32(resumen.Tables[0].Rows[0]["NumeroVentas"]));
            Assert.Equal(50000m, Convert.ToDecimal(resumen.Tables[0].Rows[0]["Dinero"]));
            // EFECT totals 30000: the 10000 cash part plus the 20000 sale that had no explicit
            // payments.
            Assert.Equal(new[] { "EFECT:30000", "TARJE:20000" }, resumen.Tables[1].Rows.Cast<DataRow>().Select(r => r["IdFormaPago"] + ":" + Convert.ToDecimal(r["Valor"]).ToString("0")));
            // Table 3 carries the consignment, 25000 against reference SOBRE-1.
            Assert.Equal(25000m, Convert.ToDecimal(resumen.Tables[3].Rows[0]["Valor"]));

            DataTable ultimas = ventaBL.traerUltimasVentasPorPosicion(e.IdEstacion, e.AperturaTurno, e.IdIslero);
            // One row per position, holding its latest sale, local id 2.
            Assert.Equal(2, Convert.ToInt32(ultimas.Rows.Cast<DataRow>().Single()["IdVentaLocal"]));
            DataSet porPosicion = ventaBL.traerVentaporPosicion(e.IdPosicion, e.IdEstacion);
            Assert.Equal(2, Convert.ToInt32(porPosicion.Tables[0].Rows[0]["IdVentaLocal"]));
            // Table 0 leads with the latest sale, local id 2; table 1 holds both sales.
            Assert.Equal(2, porPosicion.Tables[1].Rows.Count);
        }

        [Fact]
        public void CreditosContingencia_IdentificadoresCreadosDesdeLaFecha()
        {
            VentaTests.Escenario e = VentaTests.CrearEstacion();
            int idCuenta;
            string identificador = CrearCredito(1, 80000m, Placa(), out idCuenta);
            VentaBL ventaBL = new VentaBL();

            // The credit was created just now under owner 1, so a since-date five minutes back
            // includes it and one an hour ahead excludes it.
            DataTable creditos = ventaBL.traerCreditosContingencia(e.IdEstacion, DateTime.Now.AddMinutes(-5)).Tables[0];
            DataRow fila = creditos.Rows.Cast<DataRow>().Single(r => r["IdentificadorWeb"].ToString() == identificador);
            Assert.Equal(80000m, Convert.ToDecimal(fila["Saldo"]));
            Assert.DoesNotContain(ventaBL.traerCreditosContingencia(e.IdEstacion, DateTime.Now.AddHours(1)).Tables[0].Rows.Cast<DataRow>(),
                r => r["IdentificadorWeb"].ToString() == identificador);
        }

        // ------------------------------------------------------------ L12

        [Fact]
        public void CambiosDeVenta_KilometrajePlacaYDatos()
        {
            VentaTests.Escenario e = VentaTests.CrearEstacion();
            VentaBL ventaBL = new VentaBL();
            int recibo = ventaBL.insertarVenta(VentaTests.NuevaVenta(e, 20000m), 0, 0);
            int idVenta = ventaBL.TraerVentaResumidaPorIdVentaLocal(e.IdEstacion, recibo)[0].IdVenta;

            // Kilometre, plate and data updates each return true for an existing sale.
            Assert.True(ventaBL.ActualizarKilometrajeVenta(idVenta, 16000));
            Assert.True(ventaBL.ActualizarPlacaVenta(idVenta, "QWE456"));
            // The sale data is passed as strings; the assertions below pin the second date as
            // FechaFinal, 1000 as Descuento and 29000 as DineroNeto.
            Assert.True(ventaBL.ActualizarDatosVenta(idVenta, "2025-01-15 07:00:00", "2025-01-15 07:03:00", "10000", "3", "30000", "1000", "29000"));

            VentaResumida venta = ventaBL.TraerVentaResumida(idVenta);
            Assert.Equal(16000, venta.Kilometraje);
            Assert.Equal("QWE456", venta.Placa);
            Assert.Equal(new DateTime(2025, 1, 15, 7, 3, 0), venta.FechaFinal);
            Assert.Equal(29000m, venta.DineroNeto);
            Assert.Equal(1000m, venta.Descuento);
            // An IdVenta of 0 and an unparseable date both make the update return false.
            Assert.False(ventaBL.ActualizarKilometrajeVenta(0, 1));
            Assert.False(ventaBL.ActualizarDatosVenta(idVenta, "no es fecha", "", "", "", "", "", ""));
        }

        [Fact]
        public void VentaEfectivoACredito_PorPlacaYPorIdentificador()
        {
            VentaTests.Escenario e = VentaTests.CrearEstacion();
            VentaBL ventaBL = new VentaBL();
            int idCuenta;
            string placa = Placa();
            string identificador = CrearCredito(1, 50000m, placa, out idCuenta);
            Venta mixta = VentaTests.NuevaVenta(e, 30000m);
            mixta.pagosVenta = new List<PagoVenta> { new PagoVenta { idFormaPago = "EFECT", valor = 10000m }, new PagoVenta { idFormaPago = "TARJE", valor = 20000m } };
            // A 30000 sale paid with 10000 EFECT and 20000 TARJE, converted by plate with
            // kilometre 17000.
            int reciboMixto = ventaBL.insertarVenta(mixta, 0, 0);

            Assert.Equal("OK", ventaBL.ConvertirVentaEfectivoACredito(e.IdEstacion, reciboMixto, placa, 17000));
            // Solo el pago en efectivo pasa a credito: la tarjeta ya esta pagada.
            Assert.Equal(40000m, Saldo(idCuenta));
            DataSet venta = ventaBL.traerVenta(reciboMixto, e.IdEstacion);
            // The sale becomes CRED and its payments become CREDI plus the untouched TARJE.
            Assert.Equal("CRED", venta.Tables[0].Rows[0]["IdTipoTransaccion"].ToString());
            Assert.Equal(17000, Convert.ToInt32(venta.Tables[0].Rows[0]["Kilometraje"]));
            Assert.Equal(new[] { "CREDI", "TARJE" }, venta.Tables[1].Rows.Cast<DataRow>().Select(r => r["IdFormaPago"].ToString()));
            // A second conversion of the same sale is refused because it is no longer cash.
            Assert.Equal("La venta no es de contado.", ventaBL.ConvertirVentaEfectivoACredito(e.IdEstacion, reciboMixto, placa, 0));

            int recibo = ventaBL.insertarVenta(VentaTests.NuevaVenta(e, 50000m), 0, 0);
            // A 50000 sale against the remaining 40000 is refused for lack of balance.
            Assert.Equal("La cuenta del vehículo no tiene saldo suficiente.", ventaBL.ConvertirVentaEfectivoACredito(e.IdEstacion, recibo, placa, 0));
            Assert.StartsWith("No existe un vehículo", ventaBL.ConvertirVentaEfectivoACredito(e.IdEstacion, recibo, "NOEXISTE", 0));

            int reciboPequeno = ventaBL.insertarVenta(VentaTests.NuevaVenta(e, 15000m), 0, 0);
            // This overload takes the receipt first and the station second, plus identifier and
            // type; 40000 - 15000 = 25000, and the sale takes the vehicle's plate.
            ventaBL.ConvertirVentaEfectivoACredito(reciboPequeno, e.IdEstacion, identificador, "BANDA");
            Assert.Equal(25000m, Saldo(idCuenta));
            Assert.Equal(placa, ventaBL.TraerVentaResumidaPorIdVentaLocal(e.IdEstacion, reciboPequeno)[0].Placa);
        }

        [Fact]
        public void ResumenesDeVentas_UltimasRecuperadasFiltrosYAutoverificacion()
        {
            VentaTests.Escenario e = VentaTests.CrearEstacion();
            VentaBL ventaBL = new VentaBL();
            Venta primera = VentaTests.NuevaVenta(e, 20000m);
            Venta segunda = VentaTests.NuevaVenta(e, 30000m);
            segunda.placa = "FIL123";
            // The second sale starts where the first one's totalizers ended, so the two readings
            // form one continuous run for the autoverification.
            segunda.volumenInicial = primera.volumenFinal;
            segunda.volumenFinal = primera.volumenFinal + 3m;
            segunda.dineroInicial = primera.dineroFinal;
            segunda.dineroFinal = primera.dineroFinal + 30000m;
            ventaBL.insertarVenta(primera, 0, 0);
            ventaBL.insertarVenta(segunda, 0, 0);
            // Splitting 5000 off sale 1 creates a third, recovered sale with local id 3.
            ventaBL.DividirVentaRecuperada(ventaBL.TraerVentaResumidaPorIdVentaLocal(e.IdEstacion, 1)[0].IdVenta, 5000m);

            // Latest first: the recovered sale 3, then 2, then 1.
            Assert.Equal(new[] { 3, 2, 1 }, ventaBL.TraerUltimasVentasResumida(e.IdEstacion).Select(v => v.IdVentaLocal));
            Assert.Equal(3, ventaBL.TraerVentasRecuperadasResumida(e.IdEstacion, primera.fechaFinal).Single().IdVentaLocal);
            // With the date a day earlier, no recovered sales are returned.
            Assert.Empty(ventaBL.TraerVentasRecuperadasResumida(e.IdEstacion, primera.fechaFinal.AddDays(-1)));
            // Plate fragment "FIL" and type EFEC leave only the second sale.
            List<VentaResumida> filtradas = ventaBL.TraerVentaResumidaFiltros(e.IdEstacion, 0, primera.fechaFinal, primera.fechaFinal, 0, 0m, "FIL",
                null, false, null, false, new List<string> { "EFEC" }, true, 0);
            Assert.Equal(2, filtradas.Single().IdVentaLocal);

            // Totalizadores 1000 -> 1005 y 5000000 -> 5050000 contra las ventas originales (sin la separada).
            string dia = primera.fechaFinal.ToString("yyyy-MM-dd");
            AutoverificacionModel autoverificacion = ventaBL.TraerReporteAutoverficacion(e.IdEstacion, dia, dia).Single();
            Assert.Equal(5d, autoverificacion.TotalVolumen);
            Assert.Equal(50000d, autoverificacion.TotalDinero);
            // Sales excluding the split part: 15000 + 30000 = 45000; 50000 from the totalizers
            // minus 45000 gives the 5000 difference.
            Assert.Equal(45000d, autoverificacion.TotalVentaDinero);
            Assert.Equal(5000d, autoverificacion.DiferenciaDinero);
        }

        // ------------------------------------------------------------ L13

        [Fact]
        public void Canastilla_VentaDeLaCentralPagosFacturaYUltimas()
        {
            VentaTests.Escenario e = VentaTests.CrearEstacion();
            VentaBL ventaBL = new VentaBL();
            int idCategoria = Id("INSERT INTO CategoriaProductoCanastilla (IdPropietarioEDS, NombreCategoria) VALUES (1, 'Snacks')");
            // Unit price 3000 and tax 19; "77" plus a suffix keeps the barcode unique.
            int idProducto = Id("INSERT INTO ProductoCanastilla (IdPropietarioEDS, IdCategoriaProductoCanastilla, CodigoBarras, NombreProducto, PrecioUnitario, Impuesto) "
                + "VALUES (1, @c, @codigo, 'Papas 45 g', 3000, 19)", "@c", idCategoria, "@codigo", "77" + Sufijo());
            ProductoCanastilla producto = ventaBL.traerProductoCanastilla(idProducto);
            Assert.Equal("Papas 45 g", producto.Nombre);
            Assert.Equal(19m, producto.Impuesto);

            DateTime fecha = DateTime.Now;
            VentaCanastilla venta = new VentaCanastilla
            {
                idEstacion = e.IdEstacion, recibo = 900, prefijo = "TDA", fechaVenta = fecha, idIslero = e.IdIslero, fechaInicioTurno = e.AperturaTurno,
                valorBruto = 6000m, valorNeto = 6000m,
                detalleVentaCanastilla = new List<DetalleVentaCanastilla> { new DetalleVentaCanastilla { idProductoCanastilla = idProducto, cantidad = 2, precioUnitario = 3000m, total = 6000m } },
                pagosVenta = new List<PagoVenta> { new PagoVenta { idFormaPago = "EFECT", valor = 6000m } }
            };
            int idVenta = ventaBL.insertarVentaCanastillaBeagle(venta);
            // A second insert of the same sale returns the same id instead of a new one.
            Assert.Equal(idVenta, ventaBL.insertarVentaCanastillaBeagle(venta));

            venta.idVentaCanastilla = idVenta;
            // New payments for the same sale: 1000 EFECT and 5000 TARJE with reference R-1.
            venta.pagosVenta = new List<PagoVenta> { new PagoVenta { idFormaPago = "EFECT", valor = 1000m }, new PagoVenta { idFormaPago = "TARJE", valor = 5000m, referenciaPago = "R-1" } };
            Assert.True(ventaBL.insertarPagosVentaCanastilla(venta));
            // Only the new two payments come back, so the original 6000 EFECT was replaced, not
            // appended.
            Assert.Equal(new[] { "EFECT:1000", "TARJE:5000" }, ventaBL.traerVentaCanastilla(idVenta).pagosVenta.Select(p => p.idFormaPago + ":" + p.valor.ToString("0")));

            Assert.Equal(1, ventaBL.ActualizarFacturaCanastilla(1, idVenta));
            // The first invoice update touches one row; repeating it touches none.
            Assert.Equal(0, ventaBL.ActualizarFacturaCanastilla(1, idVenta));
            // The only sale since a minute before the sale time is this one.
            Assert.Equal(idVenta, ventaBL.traerUltimasVentasCanastilla(e.IdEstacion, fecha.AddMinutes(-1)).Single().idVentaCanastilla);

            // Entradas que no existen.
            Assert.False(ventaBL.insertarPagosVentaCanastilla(new VentaCanastilla { idVentaCanastilla = 0 }));
            Assert.Equal(0, ventaBL.traerVentaCanastilla(0).idVentaCanastilla);
            Assert.Equal(0, ventaBL.AnularVentaCanastilla(e.IdEstacion, 901, "Administrador", "No existe"));
            Assert.Equal(0, ventaBL.traerProductoCanastilla(e.IdEstacion, "no-existe").IdProducto);
        }

        // ------------------------------------------------------------ L14

        [Fact]
        public void Terminal_DatosYDispensadoresDeLaEstacion()
        {
            VentaTests.Escenario e = VentaTests.CrearEstacion();
            EstacionBL estacionBL = new EstacionBL();
            string imei = "35" + Sufijo();
            string mac = "BE:" + Sufijo();
            // Terminal 3 with LectorTerminal 1, and the station's IdControladorEDS set to the
            // generated MAC so the station can be found by it.
            Conexion.Ejecutar("INSERT INTO Terminal (Imei, IdEstacion, NumeroTerminalLocal, Tipo, LectorTerminal, FechaUltimaActualizacionCreditos) VALUES (@imei, @e, 3, 'POS', 1, '2025-01-01 00:00:00');"
                + "UPDATE Estacion SET IdControladorEDS = @mac WHERE IdEstacion = @e", "@imei", imei, "@e", e.IdEstacion, "@mac", mac);

            Assert.Equal(e.IdEstacion, estacionBL.traerIdEstacion(mac));
            Terminal terminal = estacionBL.traerTerminal(imei).Single();
            Assert.Equal(3, terminal.numeroTerminalLocal);
            Assert.True(terminal.lectorBanda);
            // The update is keyed by IMEI and only sets FechaUltimaActualizacionCreditos, which
            // the next line reads back through the station's terminal list.
            Assert.True(estacionBL.actualizarTerminal(new Terminal { imei = imei, FechaUltimaActualizacionCreditos = new DateTime(2025, 1, 15, 12, 30, 0) }));
            Assert.Equal(new DateTime(2025, 1, 15, 12, 30, 0), estacionBL.traerTerminalesEstacion(e.IdEstacion).Single().FechaUltimaActualizacionCreditos);

            // The terminal sees the scenario's one dispenser, with position 1 nested in
            // posicionesList.
            Dispensador dispensador = estacionBL.traerDispensadoresEstacion(e.IdEstacion, imei, estacionBL.traerHoraFelizEstacion(e.IdEstacion)).Single();
            Assert.Equal(e.IdDispensador, dispensador.idDispensador);
            Assert.Equal(e.IdPosicion, dispensador.posicionesList.Single().idPosicion);

            // Una terminal o un controlador que no son de la estacion no reciben nada.
            Assert.Empty(estacionBL.traerDispensadoresEstacion(e.IdEstacion, "otro-imei", null));
            Assert.Empty(estacionBL.traerTerminal("otro-imei"));
            Assert.Equal(0, estacionBL.traerIdEstacion("otra-mac"));
        }

        [Fact]
        public void DatosDeLaEstacion_IslerosFormasDePagoMapeoYCodigos()
        {
            VentaTests.Escenario e = VentaTests.CrearEstacion();
            EstacionBL estacionBL = new EstacionBL();
            // Adds Carlos as an admin islero next to the scenario's Ana, two resolutions (fuel
            // range 1 to 9000, shop range 1 to 500), and product code 404; ON DUPLICATE KEY keeps
            // the code insert working on repeated runs.
            Conexion.Ejecutar("INSERT INTO Islero (IdEstacion, Cedula, Nombres, EsAdmin) VALUES (@e, @cedula, 'Carlos', 1);"
                + "INSERT INTO ResolucionFacturacion (IdEstacion, NumeroDocumento, FechaInicio, FechaFin, RangoInicial, RangoFinal, TipoResolucion) "
                + "VALUES (@e, 'R-COMB', '2025-01-01', '2030-01-01', 1, 9000, 'Combustible'), (@e, 'R-CANA', '2025-01-01', '2030-01-01', 1, 500, 'Canasta');"
                + "INSERT INTO CodigoProductoSistema (IdProducto, IdTipoSistema, CodigoProductoSistema) VALUES (3, 'TEXA', 404) "
                + "ON DUPLICATE KEY UPDATE CodigoProductoSistema = 404",
                "@e", e.IdEstacion, "@cedula", Sufijo());

            // Both isleros are listed, Ana then Carlos; the maintenance list returns only Carlos,
            // the one inserted with EsAdmin 1.
            Assert.Equal(new[] { "Ana", "Carlos" }, estacionBL.traerIslerosEstacion(e.IdEstacion).Select(i => i.nombres));
            Assert.Equal("Carlos", estacionBL.traerIslerosEstacionManto(e.IdEstacion).Single().nombres);
            Assert.True(estacionBL.traerFormasPago(e.IdEstacion).Single(f => f.idFormaPago == "EFECT").visiblePOS);

            MapeoBeagleModel mapeo = estacionBL.traerMapeoBeagle(e.IdEstacion).Single();
            Assert.Equal(e.IdDispensador, mapeo.IdDispensador);
            Assert.Equal(1, mapeo.IdPosicion);
            // One combined row: RangoFinal 9000 comes from the Combustible resolution, and a
            // non-zero IdResolucionCanastilla from the Canasta one.
            MapeoBeagleResolucionModel resolucion = estacionBL.traerMapeoBeagleResolucion(e.IdEstacion).Single();
            Assert.Equal(9000, resolucion.RangoFinal);
            Assert.True(resolucion.IdResolucionCanastilla > 0);

            // The scenario island belongs to turn "1" and none to turn "2".
            Assert.Equal(e.IdIsla, estacionBL.traerIslasTurno(e.IdEstacion, "1").Single().idIsla);
            Assert.Empty(estacionBL.traerIslasTurno(e.IdEstacion, "2"));
            Assert.Contains(estacionBL.TraerEstaciones(), x => x.IdEstacion == e.IdEstacion);
            // A known product and system give 404; an unknown system gives 0.
            Assert.Equal(404, estacionBL.traerCodigoProductoSistema(3, "TEXA"));
            Assert.Equal(0, estacionBL.traerCodigoProductoSistema(3, "NADA"));
            // No sales have been inserted in this scenario, so the counter is 0.
            Assert.Equal(0, estacionBL.traerIdVenta(e.IdEstacion));
        }

        // ------------------------------------------------------------ L15 / L16 / L17

        [Fact]
        public void VeederRoot_AlturaDescargueYSolicitudDeLecturas()
        {
            VentaTests.Escenario e = VentaTests.CrearEstacion();
            EstacionBL estacionBL = new EstacionBL();
            string mac = "VR:" + Sufijo();
            // Registers the gauge MAC for the station and maps the scenario tank to gauge tank 3.
            Conexion.Ejecutar("INSERT INTO VeederRoot (IdVeederRoot, IdEstacion) VALUES (@mac, @e); UPDATE Tanque SET NumeroTanqueVeederRoot = 3 WHERE IdTanque = @t",
                "@mac", mac, "@e", e.IdEstacion, "@t", e.IdTanque);

            Assert.Equal(mac, estacionBL.traerMacSkyVeederRoot(e.IdEstacion));
            Assert.True(estacionBL.insertarAlturaTanqueVeederRoot(e.IdEstacion, new MensajeAlturaTanque { numeroTanqueVeederRoot = 3, fechaMedicion = DateTime.Now, altura = 150.5m, volumen = 6000m }));
            // Gauge tank 9 maps to no tank, so the height is refused.
            Assert.False(estacionBL.insertarAlturaTanqueVeederRoot(e.IdEstacion, new MensajeAlturaTanque { numeroTanqueVeederRoot = 9, fechaMedicion = DateTime.Now, altura = 1m }));
            Assert.True(estacionBL.insertarDescargueTanqueVeederRoot(new MensajeVeederRootDescargueTanque
                { idEstacion = e.IdEstacion, numeroTanqueVeederRoot = 3, fechaInicial = DateTime.Now.AddHours(-1), fechaFinal = DateTime.Now, volumenInicial = 1000m, volumenFinal = 6000m }));
            Assert.Equal(150.5m, Convert.ToDecimal(Conexion.Escalar("SELECT Altura FROM AlturaTanque WHERE IdTanque = @t AND TipoUsuario = 'VEEDERROOT'", "@t", e.IdTanque)));
            Assert.Equal(6000m, Convert.ToDecimal(Conexion.Escalar("SELECT VolumenFinal FROM DescargueTanque WHERE IdTanque = @t", "@t", e.IdTanque)));

            // Una solicitud por equipo; la siguiente espera MinutosEntreLecturas.
            Assert.True(estacionBL.solicitarLecturasVeederRoot("cliente-prueba"));
            Assert.True(estacionBL.solicitarLecturasVeederRoot("cliente-prueba"));
            // Single checks that the two calls left only one request row for this MAC.
            Assert.Equal("cliente-prueba", Conexion.TraerTabla("SELECT ClientId FROM SolicitudVeederRoot WHERE IdVeederRoot = @mac", "@mac", mac).Rows.Cast<DataRow>().Single()["ClientId"]);
        }

        [Fact]
        public void CortesProgramados_DelDia()
        {
            VentaTests.Escenario e = VentaTests.CrearEstacion();
            // One scheduled cut on day 2 at 05:30.
            Conexion.Ejecutar("INSERT INTO CorteProgramado (IdEstacion, Dia, Hora) VALUES (@e, 2, '05:30:00')", "@e", e.IdEstacion);
            EstacionBL estacionBL = new EstacionBL();

            // Day 2 in QA includes this station's cut; day 5 does not.
            CortesProgramadosEstacion corte = estacionBL.traerCortesProgramadosByDia("QA", 2).Single(c => c.idEstacion == e.IdEstacion);
            Assert.Equal("05:30:00", corte.Hora);
            Assert.DoesNotContain(estacionBL.traerCortesProgramadosByDia("QA", 5), c => c.idEstacion == e.IdEstacion);
        }

        [Fact]
        public void MercadoPago_VentasOrdenesYOperaciones()
        {
            VentaTests.Escenario e = VentaTests.CrearEstacion();
            EstacionBL estacionBL = new EstacionBL();
            // Sale local 7 of 20000 on position 1 and an open order for it; the keys are used
            // below to find them in the lists.
            int idVentaMP = Id("INSERT INTO VentaMercadoPago (IdEstacion, IdVenta, IdVentaLocal, Volumen, Dinero, IdDispensador, NumeroPosicionLocal, ExternalId, Nombre) "
                + "VALUES (@e, 10, 7, 2, 20000, @d, 1, 'EXT-7', 'Gasolina Corriente')", "@e", e.IdEstacion, "@d", e.IdDispensador);
            int idOrden = Id("INSERT INTO OrdenMercadoPago (IdEstacion, IdTurno, IdPosicion, IdVenta, IdVentaLocal, Fecha, ExternalReference, Valor, Id, OrderStatus) "
                + "VALUES (@e, 5, @p, 10, '7', NOW(), 'REF-7', 20000, 'ORD-7', 'opened')", "@e", e.IdEstacion, "@p", e.IdPosicion);

            Assert.Equal(20000m, estacionBL.traerVentasMercadoPagoPorSincronizar().Single(v => v.IdVentaMercadoPago == idVentaMP).Dinero);
            Assert.True(estacionBL.actualizarSincronizaVentaMercadoPago(idVentaMP, e.IdEstacion));
            // After sync is marked, the sale drops out of the pending list.
            Assert.DoesNotContain(estacionBL.traerVentasMercadoPagoPorSincronizar(), v => v.IdVentaMercadoPago == idVentaMP);

            // The open order appears among those not yet read by QR, with IdTurno 5 exposed as
            // Fk_IdTurno.
            OrdenMercadoPagoModel orden = estacionBL.obtenerOrdenesMercadoPagoSinLeerQR().Single(o => o.IdOrden == idOrden);
            Assert.Equal(5, orden.Fk_IdTurno);
            Assert.Equal("ORD-7", orden.Id);
            Assert.Equal(idOrden, estacionBL.ObtenerOrdenMercadoPagoByIdVentaLocal(e.IdEstacion, "7").IdOrden);
            // Local id "8" has no order, so an empty model with IdOrden 0 comes back.
            Assert.Equal(0, estacionBL.ObtenerOrdenMercadoPagoByIdVentaLocal(e.IdEstacion, "8").IdOrden);

            // The operation is stored against the order and station, as the query confirms.
            estacionBL.InsertarOperacionMercadoPago(new OperacionMercadoPago { IdOrden = idOrden, IdEstacion = e.IdEstacion, Operacion = "CONSULTA", Respuesta = "opened" });
            Assert.Equal("CONSULTA", Conexion.Escalar("SELECT Operacion FROM OperacionMercadoPago WHERE IdOrden = @o", "@o", idOrden));
        }
    }
}
