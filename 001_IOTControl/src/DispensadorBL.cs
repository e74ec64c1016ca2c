using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Dispensadores de la estacion.
    /// enviarSolicitudMedidasVeederRoot no habla con ningun equipo: el canal hacia el controlador
    /// (MQTT/Beagle) no esta en este repositorio, asi que la solicitud solo queda registrada en la
    /// tabla SolicitudVeederRoot (y en VeederRoot.FechaUltimaSolicitud) para quien la despache.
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

        /// <summary>Pide lecturas de tanques al equipo Veeder-Root (stand-in: solo registra la solicitud).</summary>
        public bool enviarSolicitudMedidasVeederRoot(string pMacVeederRoot, int pIdEstacion, string pClientId)
        {
            DispensadorDA vlDispensadorDA = new DispensadorDA();
            return vlDispensadorDA.insertarSolicitudMedidasVeederRoot(pMacVeederRoot, pIdEstacion, pClientId);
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
            return new DispensadorDA().cambiarEstadoDispensador(pIdDispensador, pActivo);
        }

        /// <summary>
        /// Pide al dispensador su configuracion (stand-in, como enviarSolicitudMedidasVeederRoot: solo la
        /// registra en SolicitudConfiguracionDispensador para quien la despache).
        /// </summary>
        public bool solicitarConfiguracion(string pIdDispensador)
        {
            return new DispensadorDA().solicitarConfiguracion(pIdDispensador) > 0;
        }

        /// <summary>Agrega una posicion al dispensador (PosicionBL.InsertarPosicion).</summary>
        public int insertarPosicion(Posicion pPosicion)
        {
            return new PosicionBL().InsertarPosicion(pPosicion);
        }

        /// <summary>
        /// Envia el preset a la tarjeta del dispensador (stand-in: solo lo registra en ProgramacionVenta con
        /// VentaBL.insertarProgramacionVenta). Completa dispensador y numeros de posicion y grado; false si
        /// el grado no es de la posicion.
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
            return new VentaBL().insertarProgramacionVenta(pProgramacion);
        }

        // Mensajes a la tarjeta SKY (TransmisionMensajesTarjetaSky). Stand-in como los de arriba: el paquete
        // queda en LogPaquete (LogDA) para quien lo despache; false/0 si la tarjeta no existe.

        /// <summary>Pide el estado actual; devuelve el ultimo estado registrado de sus posiciones (0..3).</summary>
        public int TraerEstadoActual(int pIdEstacion, string pTarjeta)
        {
            new LogDA().InsertarLogPaquete(pTarjeta, "0", "EstadoActual");
            return new DispensadorDA().TraerEstadoPosiciones(pTarjeta);
        }

        public bool SolicitarTotales(string pTarjeta)
        {
            return new LogDA().InsertarLogPaquete(pTarjeta, "6", "Totales") > 0;
        }

        public string SeleccionarModoTrabajo(int pIdEstacion, string pTarjeta, int pModoTrabajo, int pModoEmulacion)
        {
            int vlFilas = new LogDA().InsertarLogPaquete(pTarjeta, "9", "ModoTrabajo:" + pModoTrabajo + ";ModoEmulacion:" + pModoEmulacion);
            return vlFilas > 0 ? "Solicitud de modo de trabajo enviada" : "No se pudo enviar la solicitud";
        }
    }
}
