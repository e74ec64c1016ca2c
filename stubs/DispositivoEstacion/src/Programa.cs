// Stand-in de la tarjeta SKY de cada dispensador y del equipo SKY de la consola Veeder-Root: se conecta al
// broker MQTT (argumento host:puerto, 127.0.0.1:1883 si no va) y contesta lo que DispensadorBL manda.
//   sky/<IdEstacion>/<IdDispensador>/<comando> -> respuesta en sky/<IdEstacion>/<IdDispensador>/<comando>/respuesta
//     EstadoActual            -> el estado de la tarjeta (0 inactiva, 1 disponible ...)
//     ModoTrabajo  "ModoTrabajo:m;ModoEmulacion:e" -> lo guarda y contesta el texto del modo
//     CambiarEstado "Activo:0|1" / Configuracion / Totales -> "OK;..." con lo que la tarjeta tiene
//   sky/<IdEstacion>/veederroot/<IdVeederRoot>/medidas -> lecturas de tanques en .../alturas
// El estado de cada tarjeta (activa, estado, modos) vive en memoria; nada se despacha, los totales son 0.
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
            Cliente.Suscribir("sky/+/veederroot/+/medidas");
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
            if (vlPartes.Length == 5 && vlPartes[2] == "veederroot")
            {
                Cliente.Publicar(string.Join("/", vlPartes, 0, 4) + "/alturas",
                    "OK;Tanque:1;Altura:1520.400;Agua:0.000;Temperatura:24.5|Tanque:2;Altura:980.250;Agua:3.100;Temperatura:24.1");
                return;
            }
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
            string vlRespuesta;
            switch (vlPartes[3])
            {
                case "EstadoActual":
                    vlRespuesta = (t.Activo ? t.Estado : 0).ToString();
                    break;
                case "ModoTrabajo":
                    t.ModoTrabajo = int.Parse(vlValores["ModoTrabajo"]);
                    t.ModoEmulacion = int.Parse(vlValores["ModoEmulacion"]);
                    vlRespuesta = "Tarjeta " + vlPartes[2] + " en modo de trabajo " + t.ModoTrabajo + ", modo de emulacion " + t.ModoEmulacion;
                    break;
                case "CambiarEstado":
                    t.Activo = vlValores["Activo"] == "1";
                    vlRespuesta = "OK;Activo:" + (t.Activo ? 1 : 0);
                    break;
                case "Configuracion":
                    vlRespuesta = "OK;Activo:" + (t.Activo ? 1 : 0) + ";Estado:" + t.Estado + ";ModoTrabajo:" + t.ModoTrabajo + ";ModoEmulacion:" + t.ModoEmulacion;
                    break;
                case "Totales":
                    vlRespuesta = "OK;Volumen:0.000;Dinero:0.000";
                    break;
                default:
                    vlRespuesta = "ERROR;Comando desconocido";
                    break;
            }
            Cliente.Publicar(pTopico + "/respuesta", vlRespuesta);
        }
    }
}
