using Entidades;
using IOTData;
using MqttCliente;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net.Sockets;

namespace IOTControl
{
    /// <summary>
    /// Dispensadores de la estacion.
    /// Los comandos a la tarjeta del dispensador y al equipo Veeder-Root quedan registrados en sus tablas y
    /// ademas se publican por MQTT en el broker de la estacion (Estacion.mqttURL/mqttUser/mqttPass), en
    /// sky/IdEstacion/IdDispensador/Comando (respuesta en .../respuesta) y sky/IdEstacion/veederroot/IdVeederRoot/medidas.
    /// Sin mqttURL, o con mqttSSL (stubs/MqttCliente no hace TLS), solo se registran, como antes.
    /// </summary>
    public class DispensadorBL
    {
        /// <summary>El dispensador con ese id; sin fila, un Dispensador vacio.</summary>
        public Dispensador TraerDispensador(string pIdDispensador)
        {
            DispensadorDA vlDispensadorDA = new DispensadorDA();
            Dispensador vlDispensador = new Dispensador();
            DataTable vlTabla = vlDispensadorDA.TraerDispensador(pIdDispensador);
            if (vlTabla.Rows.Count > 0)
            {
                DataRow vlRow = vlTabla.Rows[0];
                vlDispensador.idDispensador = vlRow["IdDispensador"].ToString();
                vlDispensador.idIsla = Convert.ToInt32(vlRow["IdIsla"]);
                vlDispensador.idEstacion = Convert.ToInt32(vlRow["IdEstacion"]);
                vlDispensador.numeroIslaLocal = vlRow["NumeroIslaLocal"] == DBNull.Value ? 0 : Convert.ToInt32(vlRow["NumeroIslaLocal"]);
                vlDispensador.numeroDispensadorLocal = Convert.ToInt32(vlRow["NumeroDispensadorLocal"]);
                vlDispensador.marca = vlRow["Marca"].ToString();
                vlDispensador.modelo = vlRow["Modelo"].ToString();
                vlDispensador.activo = Convert.ToBoolean(vlRow["Activo"]);
                vlDispensador.ipLocal = vlRow["IpLocal"].ToString();
                vlDispensador.digitosDinero = Convert.ToInt32(vlRow["DigitosDinero"]);
                vlDispensador.PPUx10 = Convert.ToBoolean(vlRow["PPUx10"]);
                vlDispensador.ProximoServicio = Convert.ToDecimal(vlRow["ProximoServicio"]);
            }
            return vlDispensador;
        }

        /// <summary>
        /// Posiciones del dispensador. pHoraFeliz (de EstacionBL.traerHoraFelizEstacion) no se aplica:
        /// Posicion no lleva grados ni precios.
        /// </summary>
        public List<Posicion> traerPosicionesDispensador(string pIdDispensador, DataTable pHoraFeliz = null)
        {
            DispensadorDA vlDispensadorDA = new DispensadorDA();
            List<Posicion> vlPosicionList = new List<Posicion>();
            DataTable vlTabla = vlDispensadorDA.traerPosicionesDispensador(pIdDispensador);
            foreach (DataRow vlRow in vlTabla.Rows)
            {
                Posicion vlPosicion = new Posicion();
                vlPosicion.idPosicion = Convert.ToInt32(vlRow["IdPosicion"]);
                vlPosicion.numeroPosicionLocal = Convert.ToInt32(vlRow["NumeroPosicionLocal"]);
                vlPosicion.numeroGrados = Convert.ToInt32(vlRow["NumeroGrados"]);
                vlPosicion.activo = Convert.ToBoolean(vlRow["Activo"]);
                vlPosicion.idDispensador = vlRow["IdDispensador"].ToString();
                vlPosicion.numeroDispensadorLocal = Convert.ToInt32(vlRow["NumeroDispensadorLocal"]);
                vlPosicion.idIsla = Convert.ToInt32(vlRow["IdIsla"]);
                vlPosicion.numeroIslaLocal = vlRow["NumeroIslaLocal"] == DBNull.Value ? 0 : Convert.ToInt32(vlRow["NumeroIslaLocal"]);
                vlPosicion.noIbutton = Convert.ToInt32(vlRow["NoIbutton"]);
                vlPosicion.noImpresora = Convert.ToInt32(vlRow["NoImpresora"]);
                vlPosicion.noTag = Convert.ToInt32(vlRow["NoTag"]);
                vlPosicion.noBanda = Convert.ToInt32(vlRow["NoBanda"]);
                vlPosicionList.Add(vlPosicion);
            }
            return vlPosicionList;
        }

        /// <summary>Pide lecturas de tanques al equipo Veeder-Root: registra la solicitud y la publica con pClientId como cliente MQTT.</summary>
        public bool enviarSolicitudMedidasVeederRoot(string pMacVeederRoot, int pIdEstacion, string pClientId)
        {
            DispensadorDA vlDispensadorDA = new DispensadorDA();
            bool vlRegistrada = vlDispensadorDA.insertarSolicitudMedidasVeederRoot(pMacVeederRoot, pIdEstacion, pClientId);
            EnviarMqtt(pIdEstacion, "veederroot/" + pMacVeederRoot + "/medidas", "Medidas", false, pClientId);
            return vlRegistrada;
        }

        /// <summary>
        /// Publica pMensaje en sky/pIdEstacion/pTopico por el broker de la estacion. Con pEsperarRespuesta se
        /// suscribe antes a pTopico/respuesta y devuelve lo que conteste el equipo en 3 s. null si no publica
        /// (sin mqttURL, con mqttSSL, broker caido) o si no llega respuesta.
        /// </summary>
        private string EnviarMqtt(int pIdEstacion, string pTopico, string pMensaje, bool pEsperarRespuesta, string pClientId = null)
        {
            Estacion vlEstacion = new EstacionBL().traerEstacion(pIdEstacion);
            if (string.IsNullOrEmpty(vlEstacion.mqttURL) || vlEstacion.mqttSSL)
            {
                return null;
            }
            string vlTopico = "sky/" + pIdEstacion + "/" + pTopico;
            try
            {
                using (ClienteMqtt vlCliente = new ClienteMqtt())
                {
                    vlCliente.Conectar(vlEstacion.mqttURL, string.IsNullOrEmpty(pClientId) ? "iot-" + Guid.NewGuid().ToString("N").Substring(0, 16) : pClientId,
                        vlEstacion.mqttUser, vlEstacion.mqttPass);
                    if (pEsperarRespuesta)
                    {
                        vlCliente.Suscribir(vlTopico + "/respuesta");
                    }
                    vlCliente.Publicar(vlTopico, pMensaje);
                    string[] vlRespuesta = pEsperarRespuesta ? vlCliente.Esperar(3000) : null;
                    return vlRespuesta == null ? null : vlRespuesta[1];
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException)
            {
                return null;
            }
        }

        /// <summary>Dispensadores de la estacion (EstacionBL.traerDispensadores).</summary>
        public List<Dispensador> TraerDispensadores(int pIdEstacion)
        {
            return new EstacionBL().traerDispensadores(pIdEstacion);
        }

        /// <summary>1 insertado, -1 IdDispensador ya existe, -2 numero de dispensador repetido en la estacion.</summary>
        public int InsertarDispensador(Dispensador pDispensador)
        {
            DispensadorDA vlDispensadorDA = new DispensadorDA();
            int vlValidacion = vlDispensadorDA.ValidarDispensador(pDispensador.idDispensador, pDispensador.idEstacion, pDispensador.numeroDispensadorLocal, true);
            if (vlValidacion < 0)
            {
                return vlValidacion;
            }
            return vlDispensadorDA.InsertarDispensador(pDispensador.idDispensador, pDispensador.idEstacion, pDispensador.idIsla, pDispensador.numeroDispensadorLocal,
                pDispensador.marca, pDispensador.modelo, pDispensador.activo, pDispensador.PPUx10, pDispensador.ProximoServicio);
        }

        /// <summary>Filas actualizadas, -2 numero de dispensador repetido en la estacion.</summary>
        public int ActualizarDispensador(Dispensador pDispensador)
        {
            DispensadorDA vlDispensadorDA = new DispensadorDA();
            int vlValidacion = vlDispensadorDA.ValidarDispensador(pDispensador.idDispensador, pDispensador.idEstacion, pDispensador.numeroDispensadorLocal, false);
            if (vlValidacion < 0)
            {
                return vlValidacion;
            }
            return vlDispensadorDA.ActualizarDispensador(pDispensador.idDispensador, pDispensador.idIsla, pDispensador.numeroDispensadorLocal,
                pDispensador.marca, pDispensador.modelo, pDispensador.activo, pDispensador.PPUx10, pDispensador.ProximoServicio);
        }

        public int cambiarEstadoDispensador(string pIdDispensador, bool pActivo)
        {
            int vlFilas = new DispensadorDA().cambiarEstadoDispensador(pIdDispensador, pActivo);
            EnviarMqtt(TraerDispensador(pIdDispensador).idEstacion, pIdDispensador + "/CambiarEstado", "Activo:" + (pActivo ? 1 : 0), false);
            return vlFilas;
        }

        /// <summary>
        /// Pide al dispensador su configuracion: la registra en SolicitudConfiguracionDispensador y la publica
        /// a su tarjeta (la tarjeta contesta en .../respuesta; nada aqui la espera).
        /// </summary>
        public bool solicitarConfiguracion(string pIdDispensador)
        {
            int vlFilas = new DispensadorDA().solicitarConfiguracion(pIdDispensador);
            EnviarMqtt(TraerDispensador(pIdDispensador).idEstacion, pIdDispensador + "/Configuracion", "Configuracion", false);
            return vlFilas > 0;
        }

        /// <summary>Agrega una posicion al dispensador (PosicionBL.InsertarPosicion).</summary>
        public int insertarPosicion(Posicion pPosicion)
        {
            return new PosicionBL().InsertarPosicion(pPosicion);
        }

        /// <summary>
        /// Envia el preset a la tarjeta del dispensador: lo registra en ProgramacionVenta con
        /// VentaBL.insertarProgramacionVenta y lo publica en IdDispensador/Preset (sin esperar respuesta).
        /// Completa dispensador y numeros de posicion y grado; false si el grado no es de la posicion.
        /// </summary>
        public bool enviarPreset(ProgramacionVenta pProgramacion)
        {
            Posicion vlPosicion = new PosicionBL().TraerPosicion(pProgramacion.IdPosicion);
            Grado vlGrado = new GradoBL().TraerGrado(pProgramacion.IdGrado);
            if (vlPosicion.idPosicion == 0 || vlGrado.idPosicion != vlPosicion.idPosicion)
            {
                return false;
            }
            pProgramacion.IdDispensador = vlPosicion.idDispensador;
            pProgramacion.NumeroPosicionLocal = vlPosicion.numeroPosicionLocal;
            pProgramacion.NumeroGradoLocal = vlGrado.numeroGradoLocal;
            if (!new VentaBL().insertarProgramacionVenta(pProgramacion))
            {
                return false;
            }
            EnviarMqtt(pProgramacion.IdEstacion, pProgramacion.IdDispensador + "/Preset", "Posicion:" + pProgramacion.NumeroPosicionLocal + ";Grado:"
                + pProgramacion.NumeroGradoLocal + ";Tipo:" + pProgramacion.IdTipoProgramacion + ";Valor:" + pProgramacion.ValorProgramado.ToString(CultureInfo.InvariantCulture), false);
            return true;
        }

        // Mensajes a la tarjeta SKY (TransmisionMensajesTarjetaSky; la tarjeta es el IdDispensador). El paquete
        // queda en LogPaquete (LogDA) y, si la tarjeta existe, se publica a ella por MQTT; false/0 si no existe.

        /// <summary>Pide el estado actual: el que conteste la tarjeta, o sin respuesta el ultimo estado registrado de sus posiciones (0..3).</summary>
        public int TraerEstadoActual(int pIdEstacion, string pTarjeta)
        {
            if (new LogDA().InsertarLogPaquete(pTarjeta, "0", "EstadoActual") > 0
                && int.TryParse(EnviarMqtt(pIdEstacion, pTarjeta + "/EstadoActual", "EstadoActual", true), out int vlEstado))
            {
                return vlEstado;
            }
            return new DispensadorDA().TraerEstadoPosiciones(pTarjeta);
        }

        public bool SolicitarTotales(string pTarjeta)
        {
            int vlFilas = new LogDA().InsertarLogPaquete(pTarjeta, "6", "Totales");
            EnviarMqtt(TraerDispensador(pTarjeta).idEstacion, pTarjeta + "/Totales", "Totales", false);
            return vlFilas > 0;
        }

        /// <summary>La respuesta de la tarjeta; sin respuesta, si la solicitud quedo registrada.</summary>
        public string SeleccionarModoTrabajo(int pIdEstacion, string pTarjeta, int pModoTrabajo, int pModoEmulacion)
        {
            string vlPaquete = "ModoTrabajo:" + pModoTrabajo + ";ModoEmulacion:" + pModoEmulacion;
            int vlFilas = new LogDA().InsertarLogPaquete(pTarjeta, "9", vlPaquete);
            string vlRespuesta = vlFilas > 0 ? EnviarMqtt(pIdEstacion, pTarjeta + "/ModoTrabajo", vlPaquete, true) : null;
            return vlRespuesta ?? (vlFilas > 0 ? "Solicitud de modo de trabajo enviada" : "No se pudo enviar la solicitud");
        }
    }
}
