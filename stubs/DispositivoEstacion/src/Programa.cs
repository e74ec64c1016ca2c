// Stand-in de la tarjeta SKY de cada dispensador: se conecta al broker MQTT (argumento host:puerto,
// 127.0.0.1:1883 si no va) y contesta lo que DispensadorBL espera.
//   sky/<IdEstacion>/<IdDispensador>/<comando> -> respuesta en sky/<IdEstacion>/<IdDispensador>/<comando>/respuesta
//     EstadoActual            -> el estado de la tarjeta (0 inactiva, 1 disponible ...)
//     ModoTrabajo  "ModoTrabajo:m;ModoEmulacion:e" -> lo guarda y contesta el texto del modo
//     CambiarEstado "Activo:0|1" -> lo guarda, sin respuesta
//   Los demas comandos (Preset, Configuracion, Totales) y las solicitudes al Veeder-Root se toman sin respuesta.
// El estado de cada tarjeta (activa, estado, modos) vive en memoria; nada se despacha.
using System;
using System.Collections.Generic;
using System.Threading;
using MqttCliente;

namespace DispositivoEstacion
{
    public class Tarjeta
    {
        public bool Activo { get; set; } = true;
        public int Estado { get; set; } = 1;
        public int ModoTrabajo { get; set; }
        public int ModoEmulacion { get; set; }
    }

    public static class Programa
    {
        private static readonly Dictionary<string, Tarjeta> Tarjetas = new Dictionary<string, Tarjeta>();
        private static ClienteMqtt Cliente;

        public static void Main(string[] args)
        {
            string vlBroker = args.Length > 0 ? args[0] : "127.0.0.1:1883";
            Cliente = new ClienteMqtt();
            Cliente.MensajeRecibido += (t, m) =>
            {
                try { Atender(t, m); }
                catch (Exception e) { Console.WriteLine("Error en " + t + ": " + e.Message); }
            };
            Cliente.Conectar(vlBroker, "dispositivo-estacion", null, null, 60);
            Cliente.Suscribir("sky/+/+/+");
            Console.WriteLine("Dispositivo de estacion conectado a " + vlBroker);
            while (true)
            {
                Thread.Sleep(30000);
                Cliente.Ping();
            }
        }

        private static void Atender(string pTopico, string pMensaje)
        {
            Console.WriteLine(DateTime.Now.ToString("s") + " " + pTopico + " " + pMensaje);
            string[] vlPartes = pTopico.Split('/');
            if (vlPartes.Length != 4)
                return;
            Dictionary<string, string> vlValores = new Dictionary<string, string>();
            foreach (string vlPar in pMensaje.Split(';'))
            {
                string[] vlKv = vlPar.Split(':');
                if (vlKv.Length == 2) vlValores[vlKv[0]] = vlKv[1];
            }
            string vlClave = vlPartes[1] + "/" + vlPartes[2];
            Tarjeta t;
            lock (Tarjetas)
            {
                if (!Tarjetas.TryGetValue(vlClave, out t))
                    Tarjetas[vlClave] = t = new Tarjeta();
            }
            switch (vlPartes[3])
            {
                case "EstadoActual":
                    Cliente.Publicar(pTopico + "/respuesta", (t.Activo ? t.Estado : 0).ToString());
                    break;
                case "ModoTrabajo":
                    t.ModoTrabajo = int.Parse(vlValores["ModoTrabajo"]);
                    t.ModoEmulacion = int.Parse(vlValores["ModoEmulacion"]);
                    Cliente.Publicar(pTopico + "/respuesta", "Tarjeta " + vlPartes[2] + " en modo de trabajo " + t.ModoTrabajo + ", modo de emulacion " + t.ModoEmulacion);
                    break;
                case "CambiarEstado":
                    t.Activo = vlValores["Activo"] == "1";
                    break;
            }
        }
    }
}
