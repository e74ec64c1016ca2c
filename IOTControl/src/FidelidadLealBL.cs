using System;
using System.Collections.Generic;
using Entidades;
using Entidades.Leal;
using IOTWebClient.Leal;

namespace IOTControl
{
    /// <summary>
    /// Acumulacion de puntos Leal de una venta. Los datos del comercio salen del modulo "FIDLE"
    /// de la estacion (EstacionModuloSKY.ParametrosConfig, pares "llave::valor" separados por ";;"):
    /// UsuarioLeal, ClaveLeal (login del comercio), IdComercio, IdSucursal, IdCajero.
    /// Del servicio se leen: login -> data.token; buscar_usuario -> data.idUsuario.
    /// </summary>
    public class FidelidadLealBL
    {
        public const string IdModuloLeal = "FIDLE";

        /// <summary>
        /// Login, busqueda del cliente por cedula, carga de puntos por el valor de la venta y envio
        /// del detalle de la factura. Devuelve true cuando los puntos quedaron cargados (el detalle
        /// de factura no cambia el resultado, para no cargar los puntos dos veces al reintentar).
        /// respuesta lleva las respuestas del servicio; VentaBL la lee con toString().
        /// </summary>
        public bool FidelizarVentaPuntos(int idEstacion, string identificacion, decimal dinero, DetalleFacturaLealModel detalleFactura, out object respuesta)
        {
            List<EstacionModuloSKY> modulos = new EstacionBL().traerModulosEstacion(idEstacion, IdModuloLeal);
            if (modulos.Count == 0)
            {
                respuesta = new RespuestaLeal(new { code = 500, message = "La estacion no tiene el modulo Leal" });
                return false;
            }
            string usuario = "", clave = "", idCajero = "";
            int idComercio = 0, idSucursal = 0;
            foreach (string par in (modulos[0].ParametrosConfig ?? "").Split(new string[] { ";;" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] aux = par.Split(new string[] { "::" }, StringSplitOptions.None);
                if (aux.Length < 2)
                    continue;
                if (aux[0] == "UsuarioLeal")
                    usuario = aux[1];
                else if (aux[0] == "ClaveLeal")
                    clave = aux[1];
                else if (aux[0] == "IdComercio")
                    idComercio = int.Parse(aux[1]);
                else if (aux[0] == "IdSucursal")
                    idSucursal = int.Parse(aux[1]);
                else if (aux[0] == "IdCajero")
                    idCajero = aux[1];
            }

            try
            {
                FidelizacionLealService lealService = new FidelizacionLealService();
                object obj;
                if (!lealService.Login(usuario, clave, out obj))
                {
                    respuesta = new RespuestaLeal(obj);
                    return false;
                }
                string token = Convert.ToString(((dynamic)obj).data.token);
                if (!lealService.InfoUsuarioCliente(idComercio, identificacion, "CO", token, out obj))
                {
                    respuesta = new RespuestaLeal(obj);
                    return false;
                }
                string idUsuario = Convert.ToString(((dynamic)obj).data.idUsuario);
                if (!lealService.CargarPuntos(idComercio, idSucursal, idCajero, idUsuario, dinero, token, out obj))
                {
                    respuesta = new RespuestaLeal(obj);
                    return false;
                }
                object objFactura;
                lealService.DetalleFactura(idComercio, detalleFactura.noFactura, idCajero, idSucursal, detalleFactura, token, out objFactura);
                respuesta = new RespuestaLeal(new { cargarPuntos = obj, detalleFactura = objFactura });
                return true;
            }
            catch (Exception ex)
            {
                // Respuesta del servicio sin los campos esperados (data.token, data.idUsuario).
                respuesta = new RespuestaLeal(new { code = 500, message = ex.Message });
                return false;
            }
        }

        /// <summary>
        /// Respuesta del servicio Leal (objetos de Json.Decode o {code, message}); toString()
        /// la devuelve como texto JSON para el log de operaciones web.
        /// </summary>
        public class RespuestaLeal
        {
            private readonly object _respuesta;

            public RespuestaLeal(object respuesta)
            {
                _respuesta = respuesta;
            }

            public string toString()
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(_respuesta);
            }
        }
    }
}
