/*
 * Tests of fuel and shop sale capture against the database that Conexion reaches. CrearEstacion
 * inserts a fresh station, along with the chain of rows a sale needs, and returns their generated
 * ids in an Escenario. NuevaVenta builds a cash sale on that station's position 1 and grade 1.
 * Because every test starts on its own new station, receipt numbers can be asserted from 1 upward
 * without interference from other tests. The tests then insert, read back, split and void sales
 * through VentaBL and check the returned rows and objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Entidades;
using IOTControl;
using IOTData;
using Xunit;

namespace IOT.Tests
{
    /// <summary>
    /// L11/L12/L13: captura de ventas de combustible y de tienda. Cada prueba crea su propia estacion
    /// (propietario 1) con isla, dispensador, posicion 1, tanque de Gasolina Corriente (producto 1),
    /// grado 1 e islero con turno abierto.
    /// </summary>
    public class VentaTests
    {
        /// <summary>
        /// Carries the generated keys of one test station so that sale builders and assertions can
        /// refer to them without querying again.
        /// </summary>
        internal class Escenario
        {
            public int IdEstacion, IdPosicion, IdGrado, IdIslero, IdIsla, IdTanque;
            public string IdDispensador;
            public DateTime AperturaTurno;
        }

        /// <summary>
        /// Rows are inserted in dependency order. Isla, Tanque, Islero and Turno need IdEstacion,
        /// Dispensador needs the isla, Posicion needs the dispenser, and Grado needs both the
        /// position and the tank. Each scalar call reads LAST_INSERT_ID from its own insert batch.
        /// </summary>
        internal static Escenario CrearEstacion()
        {
            Escenario e = new Escenario();
            // Ten hex characters of a new GUID tag the station name, the dispenser key and the
            // islero cedula, so repeated runs against the same database do not reuse these values.
            string sufijo = Guid.NewGuid().ToString("N").Substring(0, 10);
            e.IdEstacion = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Estacion (NombreEstacion, Activo, IdPropietarioEDS) VALUES (@nombre, 1, 1); SELECT LAST_INSERT_ID();",
                "@nombre", "EDS ventas " + sufijo));
            int idIsla = e.IdIsla = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Isla (IdEstacion, NumeroIslaLocal) VALUES (@e, 1); SELECT LAST_INSERT_ID();", "@e", e.IdEstacion));
            // The dispenser key is a string chosen here rather than generated by the database, so
            // there is no LAST_INSERT_ID to read back.
            string idDispensador = e.IdDispensador = "DISP-" + sufijo;
            Conexion.Ejecutar("INSERT INTO Dispensador (IdDispensador, IdEstacion, IdIsla, NumeroDispensadorLocal) VALUES (@d, @e, @isla, 1)",
                "@d", idDispensador, "@e", e.IdEstacion, "@isla", idIsla);
            e.IdPosicion = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Posicion (IdDispensador, NumeroPosicionLocal, NumeroGrados) VALUES (@d, 1, 1); SELECT LAST_INSERT_ID();",
                "@d", idDispensador));
            // The tank holds product 1, which the first test expects to read back under the name
            // "Gasolina Corriente".
            int idTanque = e.IdTanque = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Tanque (IdEstacion, NumeroTanqueLocal, IdProducto) VALUES (@e, 1, 1); SELECT LAST_INSERT_ID();", "@e", e.IdEstacion));
            e.IdGrado = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Grado (IdPosicion, NumeroGradoLocal, IdTanque, IdNivelPrecio) VALUES (@p, 1, @t, 1); SELECT LAST_INSERT_ID();",
                "@p", e.IdPosicion, "@t", idTanque));
            e.IdIslero = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Islero (IdEstacion, Cedula, Nombres, Apellidos) VALUES (@e, @cedula, 'Ana', 'Rojas'); SELECT LAST_INSERT_ID();",
                "@e", e.IdEstacion, "@cedula", sufijo));
            // The shift opens at 06:00 today. NuevaVenta places sales one hour later, and the
            // first test checks that the sale reports this exact value as FechaInicioTurno.
            e.AperturaTurno = DateTime.Today.AddHours(6);
            // No closing date is inserted, which leaves this shift open for the sales.
            Conexion.Ejecutar("INSERT INTO Turno (IdEstacion, IdTurnoLocal, IdIsla, IdIslero, FechaApertura) VALUES (@e, 1, @isla, @i, @apertura)",
                "@e", e.IdEstacion, "@isla", idIsla, "@i", e.IdIslero, "@apertura", e.AperturaTurno);
            return e;
        }

        /// <summary>Venta de contado en la posicion 1, grado 1: pDinero a 10000 por galon.</summary>
        internal static Venta NuevaVenta(Escenario pEstacion, decimal pDinero)
        {
            // The sale starts at 07:00 on the shift day and lasts two minutes.
            DateTime inicio = pEstacion.AperturaTurno.AddHours(1);
            // The amounts are kept consistent at 10000 per gallon. For example, pDinero 50000
            // gives a volume of 5, volumenFinal 1005 and dineroFinal 5050000, so final minus
            // initial always equals the sale itself.
            return new Venta
            {
                idEstacion = pEstacion.IdEstacion,
                numeroPosicionLocal = 1,
                numeroGradoLocal = 1,
                idIslero = pEstacion.IdIslero,
                fechaInicial = inicio,
                fechaFinal = inicio.AddMinutes(2),
                precio = 10000m,
                dinero = pDinero,
                volumen = pDinero / 10000m,
                volumenInicial = 1000m,
                volumenFinal = 1000m + pDinero / 10000m,
                dineroInicial = 5000000m,
                dineroFinal = 5000000m + pDinero,
                placa = "ABC123",
                kilometraje = 15000,
                idTipoTransaccion = "EFEC"
            };
        }

        [Fact]
        public void VentaCombustible_SeGuardaConSuEquipoYSeLeePorRecibo()
        {
            Escenario e = CrearEstacion();
            VentaBL ventaBL = new VentaBL();

            // The two trailing zeros are extra arguments of insertarVenta. The return value is the
            // station-local receipt number, which is 1 for the first sale on a fresh station.
            int recibo = ventaBL.insertarVenta(NuevaVenta(e, 50000m), 0, 0);

            Assert.Equal(1, recibo);
            // The DataSet has the sale joined with position, grade, product, islero and shift in
            // table 0, and its payments in table 1.
            DataSet ds = ventaBL.traerVenta(recibo, e.IdEstacion);
            Assert.Single(ds.Tables[0].Rows);
            DataRow venta = ds.Tables[0].Rows[0];
            Assert.Equal(e.IdPosicion, Convert.ToInt32(venta["IdPosicion"]));
            Assert.Equal(e.IdGrado, Convert.ToInt32(venta["IdGrado"]));
            Assert.Equal(1, Convert.ToInt32(venta["IdProducto"]));
            Assert.Equal("Gasolina Corriente", venta["NombreProducto"].ToString());
            Assert.Equal("Ana", venta["Nombres"].ToString());
            Assert.Equal(e.AperturaTurno, Convert.ToDateTime(venta["FechaInicioTurno"]));
            Assert.Equal(50000m, Convert.ToDecimal(venta["Dinero"]));
            Assert.Equal(50000m, Convert.ToDecimal(venta["DineroNeto"]));
            Assert.Equal(5m, Convert.ToDecimal(venta["Volumen"]));
            Assert.Equal("EFEC", venta["IdTipoTransaccion"].ToString());
            // Sin pagos en la venta: un pago en efectivo por el dinero.
            Assert.Single(ds.Tables[1].Rows);
            // The payment form code is "EFECT", which is not the transaction type code "EFEC"
            // checked above.
            Assert.Equal("EFECT", ds.Tables[1].Rows[0]["IdFormaPago"].ToString());
            Assert.Equal(50000m, Convert.ToDecimal(ds.Tables[1].Rows[0]["Valor"]));
        }

        /// <summary>
        /// Receipt numbers are counted per station. Station a gets 1, 2 and 3 while station b's
        /// first sale, made between them, still gets 1.
        /// </summary>
        [Fact]
        public void Recibos_SonConsecutivosPorEstacion()
        {
            Escenario a = CrearEstacion();
            Escenario b = CrearEstacion();
            VentaBL ventaBL = new VentaBL();

            Assert.Equal(1, ventaBL.insertarVenta(NuevaVenta(a, 10000m), 0, 0));
            Assert.Equal(2, ventaBL.insertarVenta(NuevaVenta(a, 20000m), 0, 0));
            Assert.Equal(1, ventaBL.insertarVenta(NuevaVenta(b, 30000m), 0, 0));
            Assert.Equal(3, ventaBL.insertarVenta(NuevaVenta(a, 40000m), 0, 0));

            // The lookup is by station and local receipt, so receipt 2 on station a must return
            // only the 20000 sale.
            List<VentaResumida> segunda = ventaBL.TraerVentaResumidaPorIdVentaLocal(a.IdEstacion, 2);
            Assert.Single(segunda);
            Assert.Equal(20000m, segunda[0].Dinero);
        }

        [Fact]
        public void DividirVentaRecuperada_SeparaElValorEnUnaVentaNueva()
        {
            Escenario e = CrearEstacion();
            VentaBL ventaBL = new VentaBL();
            int recibo = ventaBL.insertarVenta(NuevaVenta(e, 100000m), 0, 0);
            // DividirVentaRecuperada works on the global IdVenta, so it is taken from the summary
            // found by receipt.
            int idVenta = ventaBL.TraerVentaResumidaPorIdVentaLocal(e.IdEstacion, recibo)[0].IdVenta;

            // Splitting 30000 off a 100000 sale creates a new sale and returns its receipt. That
            // receipt is the station's next one, 2 in this case.
            int reciboNuevo = ventaBL.DividirVentaRecuperada(idVenta, 30000m);

            Assert.Equal(recibo + 1, reciboNuevo);
            VentaResumida original = ventaBL.TraerVentaResumida(idVenta);
            VentaResumida nueva = ventaBL.TraerVentaResumidaPorIdVentaLocal(e.IdEstacion, reciboNuevo)[0];
            // The original keeps 70000 and 7 gallons, the new sale gets 30000 and 3 gallons, and
            // both stay at 10000 per gallon.
            Assert.Equal(70000m, original.Dinero);
            Assert.Equal(70000m, original.DineroNeto);
            Assert.Equal(7m, original.Volumen);
            Assert.Equal(30000m, nueva.Dinero);
            Assert.Equal(3m, nueva.Volumen);
            // The split-off sale is marked as recovered and stays on the same position as the
            // original.
            Assert.True(ventaBL.TraerVentaResumida(nueva.IdVenta).EsRecuperada);
            Assert.Equal(e.IdPosicion, nueva.IdPosicion);
            // Each sale's payment row is changed to its new amount, not left at the original
            // 100000.
            Assert.Equal(30000m, Convert.ToDecimal(ventaBL.traerVenta(reciboNuevo, e.IdEstacion).Tables[1].Rows[0]["Valor"]));
            Assert.Equal(70000m, Convert.ToDecimal(ventaBL.traerVenta(recibo, e.IdEstacion).Tables[1].Rows[0]["Valor"]));
            // No se puede separar mas de lo que queda.
            Assert.Equal(0, ventaBL.DividirVentaRecuperada(idVenta, 80000m));
        }

        [Fact]
        public void VentaCanastilla_SeGuardaSeLeeYSeAnula()
        {
            Escenario e = CrearEstacion();
            // The barcode is made unique per run with a fixed "77" prefix.
            string codigoBarras = "77" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // The category and the product belong to owner 1, the same owner as the station, which
            // is what lets traerProductoCanastilla find the product by station and barcode.
            int idCategoria = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO CategoriaProductoCanastilla (IdPropietarioEDS, NombreCategoria) VALUES (1, 'Bebidas'); SELECT LAST_INSERT_ID();"));
            Conexion.Ejecutar(
                "INSERT INTO ProductoCanastilla (IdPropietarioEDS, IdCategoriaProductoCanastilla, CodigoBarras, CodigoSistema, NombreProducto, PrecioUnitario, Impuesto) "
                + "VALUES (1, @categoria, @codigo, 'BEB-01', 'Agua 600 ml', 2000, 0)",
                "@categoria", idCategoria, "@codigo", codigoBarras);
            VentaBL ventaBL = new VentaBL();
            ProductoCanastilla producto = ventaBL.traerProductoCanastilla(e.IdEstacion, codigoBarras);
            Assert.True(producto.IdProducto > 0);
            Assert.Equal(2000m, producto.Precio);

            // Three units at 2000 give 6000, gross equals net, and a single cash payment covers
            // the total. Receipt 501 with prefix TDA is used later to void the sale.
            VentaCanastilla venta = new VentaCanastilla
            {
                idEstacion = e.IdEstacion,
                recibo = 501,
                prefijo = "TDA",
                fechaVenta = DateTime.Now,
                idIslero = e.IdIslero,
                fechaInicioTurno = e.AperturaTurno,
                fechaInicioTurnoCerrada = e.AperturaTurno,
                valorBruto = 6000m,
                valorNeto = 6000m,
                detalleVentaCanastilla = new List<DetalleVentaCanastilla>
                {
                    new DetalleVentaCanastilla { idProductoCanastilla = producto.IdProducto, cantidad = 3, precioUnitario = 2000m, total = 6000m }
                },
                pagosVenta = new List<PagoVenta> { new PagoVenta { idFormaPago = "EFECT", valor = 6000m } }
            };
            // The returned sale carries the new row id in idVentaCanastilla.
            int idVentaCanastilla = ventaBL.insertarVentaCanastilla(venta).idVentaCanastilla;
            Assert.True(idVentaCanastilla > 0);

            // The read-back detail is joined with product data, which is why the name and barcode
            // are present even though the insert only gave the product id.
            VentaCanastilla leida = ventaBL.traerVentaCanastilla(idVentaCanastilla);
            Assert.Equal(501, leida.recibo);
            Assert.Equal("TDA", leida.prefijo);
            Assert.Equal(6000m, leida.valorNeto);
            Assert.Single(leida.detalleVentaCanastilla);
            Assert.Equal("Agua 600 ml", leida.detalleVentaCanastilla[0].nombreProducto);
            Assert.Equal(codigoBarras, leida.detalleVentaCanastilla[0].codigoBarras);
            Assert.Equal(3, leida.detalleVentaCanastilla[0].cantidad);
            Assert.Single(leida.pagosVenta);
            Assert.Equal(6000m, leida.pagosVenta[0].valor);

            // Voiding is keyed by station and receipt. It returns 1 the first time and -1 when the
            // sale is already voided, and the second reason is not stored.
            Assert.Equal(1, ventaBL.AnularVentaCanastilla(e.IdEstacion, 501, "Administrador", "Error de digitacion"));
            Assert.Equal(-1, ventaBL.AnularVentaCanastilla(e.IdEstacion, 501, "Administrador", "Otra vez"));
            // The row is read directly to confirm the flag and the first reason were persisted.
            DataTable anulada = Conexion.TraerTabla("SELECT Anulada, Responsable, Motivo FROM VentaCanastilla WHERE IdVentaCanastilla = @id",
                "@id", idVentaCanastilla);
            Assert.True(Convert.ToBoolean(anulada.Rows[0]["Anulada"]));
            Assert.Equal("Error de digitacion", anulada.Rows[0]["Motivo"].ToString());
        }
    }
}
