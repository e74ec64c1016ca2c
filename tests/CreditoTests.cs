/*
 * Tests the shop credit authorization in CreditoBL end to end against the database. Each test
 * builds its own client, account, vehicle and identifier under owner 1 with raw SQL through
 * Conexion, calls SolicitarAutorizacionCanastillaOnLine for station 1, and then checks both the
 * response model and the balance read straight back from CuentaClienteEDS. The approved case goes
 * on to insert a VentaCanastilla row and link it to the authorization through EstacionBL. Random
 * GUID suffixes keep names, NITs, plates and identifiers unique, so runs sharing one database do
 * not collide.
 */
using System;
using Entidades;
using IOTControl;
using IOTData;
using Xunit;

namespace IOT.Tests
{
    /// <summary>
    /// L03: compra a credito en la tienda (canastilla) contra el credito local de la estacion 1
    /// (propietario 1). Cada prueba crea su propio cliente, cuenta, vehiculo e identificador.
    /// </summary>
    public class CreditoTests
    {
        /// <summary>
        /// Stored on every identifier CrearCredito creates and sent as the key in every request, so
        /// the stored and presented keys always match.
        /// </summary>
        private const string Clave = "4321";

        /// <summary>Cliente con cuenta de saldo pSaldo, vehiculo e identificador BANDA; devuelve el identificador.</summary>
        private static string CrearCredito(decimal pSaldo, out int pIdCuenta, out int pIdCliente)
        {
            // Ten hex characters, sliced below: "900" plus the first 6 gives a 9-character NIT,
            // "T" plus the first 5 upper-cased gives a 6-character plate, and "BANDA-" plus all 10
            // gives the identifier.
            string sufijo = Guid.NewGuid().ToString("N").Substring(0, 10);
            // Each batch ends in SELECT LAST_INSERT_ID(), so Escalar returns the new key; the
            // inserts must run in this order because each one uses the key of the one before.
            pIdCliente = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO ClienteEDS (IdPropietarioEDS, Nombre, NIT, Direccion, Telefono) VALUES (1, @nombre, @nit, 'Calle 10 # 5-20', '3001234567'); SELECT LAST_INSERT_ID();",
                "@nombre", "Transportes " + sufijo, "@nit", "900" + sufijo.Substring(0, 6)));
            // The account starts at pSaldo; this is the figure every balance assertion is measured
            // from.
            pIdCuenta = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO CuentaClienteEDS (IdClienteEDS, Nombre, Saldo) VALUES (@cliente, 'Cuenta principal', @saldo); SELECT LAST_INSERT_ID();",
                "@cliente", pIdCliente, "@saldo", pSaldo));
            // The identifier row points at this vehicle, and the vehicle carries both the client
            // and the account, so it is the only link between the identifier and the balance in
            // this setup.
            int idVehiculo = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Vehiculo (IdPropietarioEDS, IdClienteEDS, IdCuentaClienteEDS, Placa) VALUES (1, @cliente, @cuenta, @placa); SELECT LAST_INSERT_ID();",
                "@cliente", pIdCliente, "@cuenta", pIdCuenta, "@placa", "T" + sufijo.Substring(0, 5).ToUpper()));
            string identificador = "BANDA-" + sufijo;
            Conexion.Ejecutar(
                "INSERT INTO Identificador (IdVehiculo, IdPropietarioEDS, IdTipoIdentificador, IdentificadorWeb, Clave) VALUES (@vehiculo, 1, 'BANDA', @id, @clave)",
                "@vehiculo", idVehiculo, "@id", identificador, "@clave", Clave);
            return identificador;
        }

        /// <summary>
        /// Reads the persisted balance directly rather than through the business layer, so the
        /// assertions see what was actually written.
        /// </summary>
        private static decimal Saldo(int pIdCuenta)
        {
            return Convert.ToDecimal(Conexion.Escalar("SELECT Saldo FROM CuentaClienteEDS WHERE IdCuentaClienteEDS = @id", "@id", pIdCuenta));
        }

        [Fact]
        public void CompraCanastillaAutorizadaYRegistrada()
        {
            int idCuenta, idCliente;
            // Balance 50000 against a 20000 purchase: 50000 - 20000 = 30000 is expected both in
            // the response and in the table.
            string identificador = CrearCredito(50000m, out idCuenta, out idCliente);
            // The same shift start is later written into both FechaInicioTurno and
            // FechaInicioTurnoCerrada of the sale row.
            DateTime inicioTurno = DateTime.Now.AddHours(-2);

            RespuestaAutorizacionCreditoCanastaModel respuesta = new CreditoBL().SolicitarAutorizacionCanastillaOnLine(1, identificador, 1, inicioTurno, "BANDA", Clave, 20000m);

            Assert.True(respuesta.autorizado, respuesta.Mensaje);
            Assert.Equal("AUTO", respuesta.IdEstadoAutorizacion);
            Assert.True(respuesta.IdAutorizacionCanastillaCredito > 0);
            Assert.Equal(idCliente, respuesta.IdCliente);
            Assert.StartsWith("Transportes ", respuesta.NombreCliente);
            Assert.Equal(30000m, respuesta.Saldo);
            Assert.Equal(0m, respuesta.ValorDescuento);
            // The table already shows 30000 here, before any sale row exists, so the debit happens
            // at authorization time.
            Assert.Equal(30000m, Saldo(idCuenta));

            // The sale row uses the authorization id as its Recibo and copies NIT, client name and
            // plate from the response.
            int idVentaCanastilla = Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO VentaCanastilla (IdEstacion, Recibo, Fecha, Nit, Cliente, Placa, ValorBruto, ValorNeto, IdIslero, FechaInicioTurno, FechaInicioTurnoCerrada) "
                + "VALUES (1, @recibo, NOW(), @nit, @cliente, @placa, 20000, 20000, 1, @turno, @turno); SELECT LAST_INSERT_ID();",
                "@recibo", respuesta.IdAutorizacionCanastillaCredito, "@nit", respuesta.NIT, "@cliente", respuesta.NombreCliente,
                "@placa", respuesta.Placa, "@turno", inicioTurno));
            // Registration is expected to write the sale id back onto the authorization row, which
            // the next query confirms.
            Assert.True(new EstacionBL().RegistrarVentaAutorizacionCanastilla(respuesta.IdAutorizacionCanastillaCredito, idVentaCanastilla));
            Assert.Equal(idVentaCanastilla, Convert.ToInt32(Conexion.Escalar(
                "SELECT IdVentaCanastilla FROM AutorizacionCanastillaCredito WHERE IdAutorizacionCanastillaCredito = @id",
                "@id", respuesta.IdAutorizacionCanastillaCredito)));
        }

        [Fact]
        public void IdentificadorDesconocidoRechazado()
        {
            // "NO-" plus 32 hex characters is never inserted, so this identifier cannot exist.
            RespuestaAutorizacionCreditoCanastaModel respuesta = new CreditoBL().SolicitarAutorizacionCanastillaOnLine(1, "NO-" + Guid.NewGuid().ToString("N"), 1, DateTime.Now, "BANDA", Clave, 10000m);

            Assert.False(respuesta.autorizado);
            Assert.Equal("RECH", respuesta.IdEstadoAutorizacion);
            Assert.Contains("Identificador no registrado", respuesta.Mensaje);
            // A rejected request still gets an authorization id above zero, so rejections are
            // recorded as rows too.
            Assert.True(respuesta.IdAutorizacionCanastillaCredito > 0);
        }

        [Fact]
        public void SaldoInsuficienteRechazado()
        {
            int idCuenta, idCliente;
            string identificador = CrearCredito(10000m, out idCuenta, out idCliente);

            // A 20000 request against a 10000 balance; the last assertion checks that the failed
            // attempt debits nothing.
            RespuestaAutorizacionCreditoCanastaModel respuesta = new CreditoBL().SolicitarAutorizacionCanastillaOnLine(1, identificador, 1, DateTime.Now, "BANDA", Clave, 20000m);

            Assert.False(respuesta.autorizado);
            Assert.Equal("Saldo insuficiente", respuesta.Mensaje);
            Assert.Equal(10000m, Saldo(idCuenta));
        }

        [Fact]
        public void DescuentoDelClienteAplicado()
        {
            int idCuenta, idCliente;
            string identificador = CrearCredito(50000m, out idCuenta, out idCliente);
            // Value 10 with EsPorcentaje 1 is expected to mean 10 percent: 20000 * 10% = 2000 off,
            // so the account pays 18000 and 50000 - 18000 = 32000.
            Conexion.Ejecutar("INSERT INTO DescuentoClienteEDS (IdClienteEDS, Valor, EsPorcentaje) VALUES (@cliente, 10, 1)", "@cliente", idCliente);

            RespuestaAutorizacionCreditoCanastaModel respuesta = new CreditoBL().SolicitarAutorizacionCanastillaOnLine(1, identificador, 1, DateTime.Now, "BANDA", Clave, 20000m);

            Assert.True(respuesta.autorizado, respuesta.Mensaje);
            Assert.Equal(2000m, respuesta.ValorDescuento);
            Assert.Equal(32000m, respuesta.Saldo);
            Assert.Equal(32000m, Saldo(idCuenta));
        }
    }
}
