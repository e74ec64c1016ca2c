/*
 * Exercises DispensadorBL commands that travel over MQTT to a dispenser board and to tank gauge
 * equipment. CrearTarjeta inserts a fresh station (with its MQTT URL and SSL flag), island,
 * dispenser and position 1 in state 3. Each test subscribes its own ClienteMqtt observer before
 * calling the business method, then checks three things: the returned value, the payload seen on
 * the broker, and the rows written to LogPaquete or to the request tables. Topics follow
 * sky/{station}/{dispenser}/{command}; the using blocks close each observer before the database
 * checks run.
 */
using System;
using System.Data;
using System.Linq;
using IOTControl;
using IOTData;
using MqttCliente;
using Xunit;

namespace IOT.Tests
{
    /// <summary>
    /// Comandos de DispensadorBL a la tarjeta del dispensador y al Veeder-Root por MQTT: broker mosquitto en
    /// 127.0.0.1:1883 y stubs/DispositivoEstacion contestando EstadoActual y ModoTrabajo (./run.sh test los arranca). Cada prueba crea su
    /// estacion y su tarjeta, y mira lo que pasa por el broker con su propia suscripcion.
    /// </summary>
    public class DispositivosTests
    {
        /// <summary>
        /// Serves both as the station's MQTTURL and as the observers' broker, so the business layer
        /// and the test meet on the same broker.
        /// </summary>
        private const string Broker = "tcp://127.0.0.1:1883";

        private static (int IdEstacion, string IdDispensador) CrearTarjeta(string pUrl, bool pSsl = false)
        {
            // Eight upper-case hex characters make the station name and the dispenser id "M-" plus
            // suffix unique per call.
            string vlSufijo = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
            // A null pUrl gives a station with no MQTT URL, and pSsl fills MQTTSSL; the last test
            // uses both to get stations that should publish nothing.
            int vlIdEstacion = Convert.ToInt32(Conexion.Escalar("INSERT INTO Estacion (NombreEstacion, Activo, IdPropietarioEDS, MQTTURL, MQTTUser, MQTTPass, MQTTSSL) "
                + "VALUES (@nombre, 1, 1, @url, '', '', @ssl); SELECT LAST_INSERT_ID();", "@nombre", "EDS MQTT " + vlSufijo, "@url", pUrl, "@ssl", pSsl));
            int vlIdIsla = Convert.ToInt32(Conexion.Escalar("INSERT INTO Isla (IdEstacion, NumeroIslaLocal) VALUES (@e, 1); SELECT LAST_INSERT_ID();", "@e", vlIdEstacion));
            string vlIdDispensador = "M-" + vlSufijo;
            // Position 1 starts in IdEstadoPosicion 3, the value expected back when the board is
            // not asked.
            Conexion.Ejecutar("INSERT INTO Dispensador (IdDispensador, IdEstacion, IdIsla, NumeroDispensadorLocal) VALUES (@d, @e, @i, 1); "
                + "INSERT INTO Posicion (IdDispensador, NumeroPosicionLocal, IdEstadoPosicion) VALUES (@d, 1, 3)",
                "@d", vlIdDispensador, "@e", vlIdEstacion, "@i", vlIdIsla);
            return (vlIdEstacion, vlIdDispensador);
        }

        /// <summary>
        /// A random client id ("prueba-" plus 12 characters) keeps observers from sharing an id,
        /// since an MQTT broker drops an existing session when the same client id connects again.
        /// Subscribing before the command is sent means the message cannot be missed.
        /// </summary>
        private static ClienteMqtt Observar(string pFiltro)
        {
            ClienteMqtt vlCliente = new ClienteMqtt();
            vlCliente.Conectar(Broker, "prueba-" + Guid.NewGuid().ToString("N").Substring(0, 12));
            vlCliente.Suscribir(pFiltro);
            return vlCliente;
        }

        /// <summary>El mensaje del topico que llegue en 3 s (null si no llega).</summary>
        private static string Recibir(ClienteMqtt pCliente, string pTopico)
        {
            // Esperar returns a topic/payload pair or null. Messages on other topics that match
            // the filter are skipped, and each skip starts a fresh 3000 ms wait, so the total time
            // can exceed 3 s while unrelated traffic keeps arriving.
            for (string[] m = pCliente.Esperar(3000); m != null; m = pCliente.Esperar(3000))
                if (m[0] == pTopico) return m[1];
            return null;
        }

        /// <summary>
        /// Every packet the business layer logs for this dispenser, with its message type and raw
        /// payload.
        /// </summary>
        private static DataTable Paquetes(string pIdDispensador)
        {
            return Conexion.TraerTabla("SELECT TipoMensaje, Paquete FROM LogPaquete WHERE IdDispensador = @d", "@d", pIdDispensador);
        }

        [Fact]
        public void TraerEstadoActual_ContestaLaTarjeta()
        {
            var t = CrearTarjeta(Broker);
            string vlTopico = "sky/" + t.IdEstacion + "/" + t.IdDispensador + "/EstadoActual";
            // In MQTT a filter ending in /# also matches its parent topic, so this observer sees
            // both the request and its /respuesta; Recibir keeps only the reply.
            using (ClienteMqtt vlObservador = Observar(vlTopico + "/#"))
            {
                // La tarjeta dice 1 (disponible); la base tiene 3 en la posicion.
                Assert.Equal(1, new DispensadorBL().TraerEstadoActual(t.IdEstacion, t.IdDispensador));
                // The board's reply payload is "1", the same value TraerEstadoActual returned
                // above.
                Assert.Equal("1", Recibir(vlObservador, vlTopico + "/respuesta"));
            }
            // Single fails unless exactly one packet was logged for the exchange.
            Assert.Equal("0", Paquetes(t.IdDispensador).Rows.Cast<DataRow>().Single()["TipoMensaje"]);
        }

        [Fact]
        public void SeleccionarModoTrabajo_DevuelveElModoDeLaTarjeta()
        {
            var t = CrearTarjeta(Broker);
            using (ClienteMqtt vlObservador = Observar("sky/" + t.IdEstacion + "/" + t.IdDispensador + "/ModoTrabajo"))
            {
                Assert.Equal("Tarjeta " + t.IdDispensador + " en modo de trabajo 2, modo de emulacion 1",
                    new DispensadorBL().SeleccionarModoTrabajo(t.IdEstacion, t.IdDispensador, 2, 1));
                // The payload format is "ModoTrabajo:{mode};ModoEmulacion:{emulation}", and the
                // same text is logged as the packet.
                Assert.Equal("ModoTrabajo:2;ModoEmulacion:1", Recibir(vlObservador, "sky/" + t.IdEstacion + "/" + t.IdDispensador + "/ModoTrabajo"));
            }
            Assert.Equal("ModoTrabajo:2;ModoEmulacion:1", Paquetes(t.IdDispensador).Rows[0]["Paquete"]);
        }

        [Fact]
        public void CambiarEstadoDispensador_LaTarjetaQuedaInactiva()
        {
            var t = CrearTarjeta(Broker);
            string vlTopico = "sky/" + t.IdEstacion + "/" + t.IdDispensador + "/CambiarEstado";
            DispensadorBL vlDispensadorBL = new DispensadorBL();
            using (ClienteMqtt vlObservador = Observar(vlTopico))
            {
                // Deactivating returns 1 and publishes "Activo:0" on the CambiarEstado topic.
                Assert.Equal(1, vlDispensadorBL.cambiarEstadoDispensador(t.IdDispensador, false));
                Assert.Equal("Activo:0", Recibir(vlObservador, vlTopico));
            }
            Assert.False(vlDispensadorBL.TraerDispensador(t.IdDispensador).activo);
            // Once the dispenser is inactive, the state comes back as 0 even though the position
            // row still holds 3.
            Assert.Equal(0, vlDispensadorBL.TraerEstadoActual(t.IdEstacion, t.IdDispensador));
        }

        [Fact]
        public void SolicitarConfiguracion_LlegaALaTarjeta()
        {
            var t = CrearTarjeta(Broker);
            string vlTopico = "sky/" + t.IdEstacion + "/" + t.IdDispensador + "/Configuracion";
            using (ClienteMqtt vlObservador = Observar(vlTopico))
            {
                Assert.True(new DispensadorBL().solicitarConfiguracion(t.IdDispensador));
                Assert.Equal("Configuracion", Recibir(vlObservador, vlTopico));
            }
            // The request is also recorded: exactly one SolicitudConfiguracionDispensador row for
            // the dispenser.
            Assert.Equal(1L, Convert.ToInt64(Conexion.Escalar("SELECT COUNT(*) FROM SolicitudConfiguracionDispensador WHERE IdDispensador = @d", "@d", t.IdDispensador)));
        }

        // Directo a DispensadorBL: EstacionBL.solicitarLecturasVeederRoot pide a todos los equipos vencidos de
        // todas las estaciones y se cruzaria con la prueba de LibraryJobsTests, que corre en paralelo.
        [Fact]
        public void MedidasVeederRoot_LaSolicitudLlegaAlEquipo()
        {
            var t = CrearTarjeta(Broker);
            // Deriving the MAC and the client id from the unique dispenser id keeps this equipment
            // apart from other tests' rows.
            string vlMac = "VR:" + t.IdDispensador;
            string vlClientId = "lecturas-" + t.IdDispensador;
            Conexion.Ejecutar("INSERT INTO VeederRoot (IdVeederRoot, IdEstacion) VALUES (@mac, @e)", "@mac", vlMac, "@e", t.IdEstacion);
            // The tank gauge topic uses a veederroot segment and the MAC in place of a dispenser
            // id.
            string vlTopico = "sky/" + t.IdEstacion + "/veederroot/" + vlMac;
            using (ClienteMqtt vlObservador = Observar(vlTopico + "/medidas"))
            {
                Assert.True(new DispensadorBL().enviarSolicitudMedidasVeederRoot(vlMac, t.IdEstacion, vlClientId));
                Assert.Equal("Medidas", Recibir(vlObservador, vlTopico + "/medidas"));
            }
            // The client id passed in is the one stored with the request.
            Assert.Equal(vlClientId, Conexion.Escalar("SELECT ClientId FROM SolicitudVeederRoot WHERE IdVeederRoot = @mac", "@mac", vlMac));
        }

        [Fact]
        public void EstacionSinMqtt_RegistraYDevuelveLoDeAntes()
        {
            // Covers two fallback cases: a station with no MQTT URL, and a station on the real
            // broker but flagged SSL. For both, the state comes from the database (3), the mode
            // call returns a fixed text, and nothing appears under sky/{station}/#.
            foreach (var t in new[] { CrearTarjeta(null), CrearTarjeta(Broker, true) })
            {
                DispensadorBL vlDispensadorBL = new DispensadorBL();
                using (ClienteMqtt vlObservador = Observar("sky/" + t.IdEstacion + "/#"))
                {
                    Assert.Equal(3, vlDispensadorBL.TraerEstadoActual(t.IdEstacion, t.IdDispensador));
                    Assert.Equal("Solicitud de modo de trabajo enviada", vlDispensadorBL.SeleccionarModoTrabajo(t.IdEstacion, t.IdDispensador, 1, 0));
                    Assert.True(vlDispensadorBL.solicitarConfiguracion(t.IdDispensador));
                    Assert.Null(vlObservador.Esperar(500));
                }
                // Nothing reached the broker, yet two packets are still logged per station.
                Assert.Equal(2, Paquetes(t.IdDispensador).Rows.Count);
            }
        }
    }
}
