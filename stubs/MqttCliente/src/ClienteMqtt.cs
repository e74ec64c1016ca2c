// Stand-in de un paquete cliente MQTT: el registro de NuGet sirve MQTTnet solo para net8.0/net10.0 (no
// carga en net48 bajo Mono) y no sirve M2Mqtt ni Paho. Cliente MQTT 3.1.1 minimo sobre TcpClient, escrito
// desde la especificacion: CONNECT (sesion limpia, usuario/clave opcionales) y CONNACK, PUBLISH y SUBSCRIBE
// con QoS 0, PINGREQ, DISCONNECT. Los PUBLISH que llegan los lee un hilo de fondo: van al evento
// MensajeRecibido y a una cola que Esperar consume. Sin TLS.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MqttCliente
{
    public class ClienteMqtt : IDisposable
    {
        private TcpClient mTcp;
        private NetworkStream mFlujo;
        private readonly object mBloqueoEscritura = new object();
        private readonly BlockingCollection<string[]> mRecibidos = new BlockingCollection<string[]>();
        private readonly AutoResetEvent mSubAck = new AutoResetEvent(false);
        private int mIdPaquete;

        /// <summary>Topico y mensaje de cada PUBLISH recibido (en el hilo lector).</summary>
        public event Action<string, string> MensajeRecibido;

        /// <summary>pUrl: tcp://host:puerto, mqtt://host:puerto o host:puerto (puerto 1883 si no va).</summary>
        public void Conectar(string pUrl, string pClientId, string pUsuario = null, string pClave = null, int pKeepAlive = 60)
        {
            Uri vlUri = new Uri(pUrl.Contains("://") ? pUrl : "tcp://" + pUrl);
            mTcp = new TcpClient(vlUri.Host, vlUri.Port > 0 ? vlUri.Port : 1883);
            mFlujo = mTcp.GetStream();
            MemoryStream vlCuerpo = new MemoryStream();
            EscribirTexto(vlCuerpo, "MQTT");
            vlCuerpo.WriteByte(4);
            byte vlBanderas = 0x02;
            if (!string.IsNullOrEmpty(pUsuario)) vlBanderas |= 0x80;
            if (!string.IsNullOrEmpty(pUsuario) && pClave != null) vlBanderas |= 0x40;
            vlCuerpo.WriteByte(vlBanderas);
            vlCuerpo.WriteByte((byte)(pKeepAlive >> 8));
            vlCuerpo.WriteByte((byte)pKeepAlive);
            EscribirTexto(vlCuerpo, pClientId);
            if ((vlBanderas & 0x80) != 0) EscribirTexto(vlCuerpo, pUsuario);
            if ((vlBanderas & 0x40) != 0) EscribirTexto(vlCuerpo, pClave);
            Enviar(0x10, vlCuerpo.ToArray());
            byte[] vlConnAck = LeerPaquete(out byte vlTipo);
            if (vlTipo >> 4 != 2 || vlConnAck.Length < 2 || vlConnAck[1] != 0)
                throw new IOException("MQTT: conexion rechazada (CONNACK " + (vlConnAck.Length > 1 ? vlConnAck[1] : -1) + ")");
            Thread vlLector = new Thread(Leer) { IsBackground = true };
            vlLector.Start();
        }

        public void Publicar(string pTopico, string pMensaje)
        {
            MemoryStream vlCuerpo = new MemoryStream();
            EscribirTexto(vlCuerpo, pTopico);
            byte[] vlDatos = Encoding.UTF8.GetBytes(pMensaje ?? "");
            vlCuerpo.Write(vlDatos, 0, vlDatos.Length);
            Enviar(0x30, vlCuerpo.ToArray());
        }

        /// <summary>Suscribe el filtro (admite + y #) con QoS 0 y espera el SUBACK.</summary>
        public void Suscribir(string pFiltro)
        {
            int vlId = Interlocked.Increment(ref mIdPaquete) & 0xFFFF;
            MemoryStream vlCuerpo = new MemoryStream();
            vlCuerpo.WriteByte((byte)(vlId >> 8));
            vlCuerpo.WriteByte((byte)vlId);
            EscribirTexto(vlCuerpo, pFiltro);
            vlCuerpo.WriteByte(0);
            Enviar(0x82, vlCuerpo.ToArray());
            if (!mSubAck.WaitOne(5000))
                throw new IOException("MQTT: sin SUBACK para " + pFiltro);
        }

        /// <summary>El siguiente mensaje recibido { topico, mensaje }, o null si no llega en pMilisegundos.</summary>
        public string[] Esperar(int pMilisegundos)
        {
            return mRecibidos.TryTake(out string[] vlMensaje, pMilisegundos) ? vlMensaje : null;
        }

        /// <summary>
        /// PINGREQ goes out only when the caller calls Ping, and nothing here sends it on a timer
        /// within the keep-alive interval given to Conectar. MQTTnet, Paho and M2Mqtt send it on
        /// their own, and a broker closes a connection that stays silent for one and a half
        /// keep-alive intervals.
        /// </summary>
        public void Ping()
        {
            Enviar(0xC0, new byte[0]);
        }

        public void Desconectar()
        {
            if (mTcp == null) return;
            try { Enviar(0xE0, new byte[0]); } catch (Exception) { }
            mTcp.Close();
            mTcp = null;
        }

        public void Dispose()
        {
            Desconectar();
        }

        private void Leer()
        {
            try
            {
                while (true)
                {
                    byte[] vlCuerpo = LeerPaquete(out byte vlTipo);
                    if (vlTipo >> 4 == 9)
                    {
                        // Any SUBACK wakes the waiting Suscribir. Its packet identifier and its
                        // return code are not read, so a refusal (0x80) still counts as success
                        // here. The library clients report a refused subscription to the caller.
                        mSubAck.Set();
                    }
                    else if (vlTipo >> 4 == 3)
                    {
                        int vlLargoTopico = (vlCuerpo[0] << 8) | vlCuerpo[1];
                        string vlTopico = Encoding.UTF8.GetString(vlCuerpo, 2, vlLargoTopico);
                        int vlInicio = 2 + vlLargoTopico + (((vlTipo >> 1) & 3) > 0 ? 2 : 0);
                        string vlMensaje = Encoding.UTF8.GetString(vlCuerpo, vlInicio, vlCuerpo.Length - vlInicio);
                        mRecibidos.Add(new[] { vlTopico, vlMensaje });
                        MensajeRecibido?.Invoke(vlTopico, vlMensaje);
                    }
                }
            }
            catch (Exception)
            {
                // conexion cerrada (o el evento fallo): termina el hilo lector
            }
        }

        private void Enviar(byte pTipo, byte[] pCuerpo)
        {
            MemoryStream vlPaquete = new MemoryStream();
            vlPaquete.WriteByte(pTipo);
            int vlLargo = pCuerpo.Length;
            do
            {
                byte vlDigito = (byte)(vlLargo % 128);
                vlLargo /= 128;
                vlPaquete.WriteByte(vlLargo > 0 ? (byte)(vlDigito | 0x80) : vlDigito);
            } while (vlLargo > 0);
            vlPaquete.Write(pCuerpo, 0, pCuerpo.Length);
            lock (mBloqueoEscritura)
            {
                mFlujo.Write(vlPaquete.ToArray(), 0, (int)vlPaquete.Length);
            }
        }

        private byte[] LeerPaquete(out byte pTipo)
        {
            pTipo = LeerByte();
            int vlLargo = 0, vlMultiplicador = 1;
            byte vlDigito;
            do
            {
                vlDigito = LeerByte();
                vlLargo += (vlDigito & 0x7F) * vlMultiplicador;
                vlMultiplicador *= 128;
            } while ((vlDigito & 0x80) != 0);
            byte[] vlCuerpo = new byte[vlLargo];
            for (int vlLeidos = 0; vlLeidos < vlLargo; )
            {
                int n = mFlujo.Read(vlCuerpo, vlLeidos, vlLargo - vlLeidos);
                if (n <= 0) throw new IOException("MQTT: conexion cerrada");
                vlLeidos += n;
            }
            return vlCuerpo;
        }

        private byte LeerByte()
        {
            int b = mFlujo.ReadByte();
            if (b < 0) throw new IOException("MQTT: conexion cerrada");
            return (byte)b;
        }

        private static void EscribirTexto(Stream pFlujo, string pTexto)
        {
            byte[] vlDatos = Encoding.UTF8.GetBytes(pTexto);
            pFlujo.WriteByte((byte)(vlDatos.Length >> 8));
            pFlujo.WriteByte((byte)vlDatos.Length);
            pFlujo.Write(vlDatos, 0, vlDatos.Length);
        }
    }
}
