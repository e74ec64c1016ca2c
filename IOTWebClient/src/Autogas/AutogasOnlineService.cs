/*
 * Builds JSON frames for a remote sale service and sends them through a ServiceSkyClient. There
 * are four calls: an authorization request, a card sale confirmation, a release of an
 * authorization and a cash sale report. Each public method fills a DataContract model and
 * serializes it with JsonService. It passes the text to a new client and returns the exact request
 * and reply strings through out parameters, so the caller can log them. The only shared state is
 * the credential pair loaded once in the constructor. Authorization returns the parsed reply
 * model, while the other three calls reduce the reply to a bool and turn every exception they
 * catch into false.
 */
using Entidades;
using IOTWebClient.ServiceAutogas;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace IOTWebClient.Autogas
{
    /// <summary>
    /// Client for the fleet authorization service over WCF. Database credentials, read from the
    /// UsuarioBdAutogas and PasswordBdAutogas settings, go inside every JSON frame sent.
    /// </summary>
    public class AutogasOnlineService
    {
        /// <summary>
        /// Set only in the constructor and copied into every frame afterwards, so a settings change
        /// needs a new instance to take effect.
        /// </summary>
        private string _PasswordBd;
        private string _UsuarioBd;

        /// <summary>
        /// AppSettings returns null for a missing key, so an absent setting leaves the field null
        /// and that null goes into every later frame instead of failing here.
        /// </summary>
        public AutogasOnlineService()
        {
            _PasswordBd = System.Configuration.ConfigurationManager.AppSettings["PasswordBdAutogas"];
            _UsuarioBd = System.Configuration.ConfigurationManager.AppSettings["UsuarioBdAutogas"];
        }

        /// <summary>
        /// Metodo para envio de solicitud de autorizacion
        /// </summary>
        /// <param name="pCodProductoSistema"></param>
        /// <param name="pCodEstacionSistema"></param>
        /// <param name="pKilometraje"></param>
        /// <param name="pIdentificadorWeb"></param>
        /// <param name="pPrecioLocal"></param>
        /// <returns></returns>
        public RespuestaModel AutorizacionMasterOnline(int pCodProductoSistema, int pCodEstacionSistema, int pKilometraje, string pIdentificadorWeb, decimal pPrecioLocal, out string jsonSolicitud, out string jsonRespuesta)
        {
            jsonSolicitud = "";
            jsonRespuesta = "";
            // Every number is turned into text with ToString under the current culture, so the
            // decimal price travels as a JSON string formatted by that culture, not as a JSON
            // number.
            var TramaSolicitud = new TramaModel
            {
                Codigoproducto = pCodProductoSistema.ToString(),
                IdEstacion = pCodEstacionSistema.ToString(),
                Kilometraje = pKilometraje.ToString(),
                PasswordBd = _PasswordBd,
                Serial = pIdentificadorWeb,
                TipoSistema = "",
                UsuarioBd = _UsuarioBd,
                Ppu = pPrecioLocal.ToString()
            };

            // The out parameter jsonSolicitud holds the exact frame sent, kept for logging by the
            // caller.
            jsonSolicitud = JsonService.SerializeJSon<TramaModel>(TramaSolicitud);//solicitud
            // The service call sits outside the try below, so transport or service faults
            // propagate to the caller; only failures to parse the reply are turned into the code
            // "100" result.
            ServiceSkyClient serviceAutogas = new ServiceSkyClient();
            jsonRespuesta = serviceAutogas.AutorizacionSuministroMO(jsonSolicitud);
            RespuestaModel jsonSolicitudRespuesta;
            try
            {
                jsonSolicitudRespuesta = JsonService.DeserializeJSon<RespuestaModel>(jsonRespuesta);
            }
            catch (Exception e)
            {
                // If the reply is not valid JSON, this returns CodRespuesta "100", an all-zero
                // reference, zeroed amounts and the parse error text, instead of throwing.
                jsonSolicitudRespuesta = new RespuestaModel()
                {
                    CodRespuesta = "100",
                    IdReferenciaventa = new Guid("00000000-0000-0000-0000-000000000000"),
                    SaldoEstimado = 0,
                    Idvehiculo = 0,
                    Nombre = "",
                    Placa = "",
                    ValorAutorizado = 0,
                    ValorReservado = 0,
                    ModoControl = 0,
                    TipoTransaccion = 0,
                    Nivel = 0,
                    Ppu = 0,
                    IdPrecioEstacion = 0,
                    VisitaDia = 0,
                    VisitaSem = 0,
                    VisitaMes = 0,
                    VolDia = 0,
                    VolSem = 0,
                    VolMes = 0,
                    DinDia = 0,
                    DinSem = 0,
                    DinMes = 0,
                    DescError = "Error Autogas: " + e.Message,
                };
            }

            // On success this is whatever the service sent, so members missing from the JSON keep
            // their default values.
            return jsonSolicitudRespuesta;
        }

        /// <summary>
        /// Takes a code list such as "5|7|" and returns the enum names joined by commas. The last
        /// segment is dropped because a trailing '|' leaves an empty item. Input with no '|' is
        /// returned unchanged. A non-numeric segment throws FormatException.
        /// </summary>
        public string RetornarRespuestaAutorizacion(string pCodigoRespuesta)
        {
            // A null argument throws NullReferenceException here. Splitting "3" gives one item and
            // reaches the else branch, while "3|" gives two items, "3" and "".
            List<string> vMensajesSeparados = pCodigoRespuesta.Split('|').ToList();

            if (vMensajesSeparados.Count > 1)
            {
                // Tracing "4|9|": the split yields "4", "9" and "", removal leaves "4" and "9",
                // and the method returns the two enum names joined with a comma.
                vMensajesSeparados.RemoveAt(vMensajesSeparados.Count - 1);
                List<string> vEnum = new List<string>();

                foreach (string vMensaje in vMensajesSeparados)
                {
                    // A number with no enum member produces its digits as the name.
                    CodigoRespuestaEnum result = (CodigoRespuestaEnum)Int32.Parse(vMensaje);
                    vEnum.Add(result.ToString());
                }
                // Segments keep their input order and duplicates are not merged, so "4|4|" yields
                // the same name twice.
                return String.Join(",", vEnum.ToArray());
            }
            else
            {
                // Text with no '|' is returned as is, even when it is a single numeric code.
                return pCodigoRespuesta;
            }
		}

        /// <summary>
        /// Turns a code into Spanish text for the operator; an unlisted code gives an empty string.
        /// </summary>
        private string ConvertirMensaje(CodigoRespuestaEnum result)
        {
			// Starts empty so the default branch and any unlisted member return "" without an
			// extra assignment.
			string mensaje = "";
            switch (result)
            {
                case CodigoRespuestaEnum.VehiculoSerial:
                    mensaje = "El serial del vehiculo no existe";
                    break;
                case CodigoRespuestaEnum.EstacionExiste:
                    mensaje = "Vehiculo no puede tanquear en esta estacion";
                    break;
                case CodigoRespuestaEnum.EmpresaExiste:
                    mensaje = "La empresa no se encuentra asociada a la estacion";
                    break;
                case CodigoRespuestaEnum.CuentaExiste:
                    mensaje = "La cuenta del vehiculo no puede tanquear en esta estacion";
                    break;
                case CodigoRespuestaEnum.CuentaBloqueo:
                    mensaje = "La cuenta se encuentra en estado bloqueado";
                    break;
                case CodigoRespuestaEnum.CuentaFechaVigencia:
                    mensaje = "La cuenta se encuentra en una fecha vencida";
                    break;
                case CodigoRespuestaEnum.VehiculoExiste:
                    mensaje = "Vehiculo no existe";
                    break;
                case CodigoRespuestaEnum.VehiculoBloqueo:
                    mensaje = "Vehiculo se encuentra en estado bloqueado";
                    break;
                case CodigoRespuestaEnum.VehiculoMapa:
                    mensaje = "Vehiculo no puede tanquera a esta hora";
                    break;
                case CodigoRespuestaEnum.VehiculoKm:
                    mensaje = "Kilometraje ingresado es inferior al ultimo almacenado";
                    break;
                case CodigoRespuestaEnum.VehiculoRangoKm:
                    mensaje = "Kilometraje ingresado no se encuentra dentro del rango";
                    break;
                case CodigoRespuestaEnum.VehiculoVisitaDia:
                    mensaje = "Vehiculo no tiene visitas al dia";
                    break;
                case CodigoRespuestaEnum.VehiculoVisitaSem:
                    mensaje = "Vehiculo no tiene visitas a la semana";
                    break;
                case CodigoRespuestaEnum.VehiculoVisitaMes:
                    mensaje = "Vehiculo no tiene visitas al mes";
                    break;
                case CodigoRespuestaEnum.VehiculoModoControlDia:
                    mensaje = "Vehiculo no tiene volumen al dia";
                    break;
                case CodigoRespuestaEnum.VehiculoModoControlSem:
                    mensaje = "Vehiculo no tiene volumen a la semana";
                    break;
                case CodigoRespuestaEnum.VehiculoModoControlMes:
                    mensaje = "Vehiculo no tiene volumen al mes";
                    break;
                case CodigoRespuestaEnum.VehiculoProducto:
                    mensaje = "Vehiculo no puede tanquear el producto seleccionado";
                    break;
                case CodigoRespuestaEnum.VehiculoCupo:
                    mensaje = "Cuenta sin cupo";
                    break;
                case CodigoRespuestaEnum.VehiculoTanqueando:
                    mensaje = "El vehiculo se encuentra en la EDS consumiendo";
                    break;
                case CodigoRespuestaEnum.DineroDia:
                    mensaje = "El vehiculo no tiene dinero al dia";
                    break;
                case CodigoRespuestaEnum.DineroSem:
                    mensaje = "El vehiculo no tiene dinero a la semana";
                    break;
                case CodigoRespuestaEnum.DineroMes:
                    mensaje = "El vehiculo no tiene dinero al mes";
                    break;
                default:
                    break;
            }
            return mensaje;
        }

        /// <summary>
        /// Metodo para confirmacion de venta
        /// </summary>
        /// <param name="pVenta"></param>
        /// <param name="pCodProductoSistema"></param>
        /// <param name="pCodEstacionSistema"></param>
        /// <param name="pKilometraje"></param>
        /// <returns></returns>
        public bool InsertarVenta(Venta pVenta, int pCodProductoSistema, int pCodEstacionSistema, int pKilometraje, out string jsonSolicitud, out string jsonRespuesta)
        {
            jsonSolicitud = "";
            jsonRespuesta = "";
            // Unlike the authorization frame, this credential object is serialized on its own and
            // sent as a second argument next to the sale frame.
            var TramaModel = new CredencialModel
            {
                UsuarioBd = _UsuarioBd,
                PasswordBd = _PasswordBd,
                IdEstacion = pCodEstacionSistema.ToString()
            };

            // Any failure inside, such as a bad GUID, a numeric parse error, a service fault or a
            // null reply, ends in the catch and returns false. jsonSolicitud and jsonRespuesta
            // keep whatever was assigned before the failure, so the caller can still log a request
            // that was sent.
            try
            {
                var TramaSolicitud = new VentaMasterOnlineModel
                {
					IdVentaEstacion = pVenta.idVentaLocal,
                    FechaIni = DateTime.SpecifyKind(pVenta.fechaInicial, DateTimeKind.Utc),
                    FechaFin = DateTime.SpecifyKind(pVenta.fechaFinal, DateTimeKind.Utc),
                    IdEstacion = pCodEstacionSistema,
                    Posicion = pVenta.numeroPosicionLocal,
                    Manguera = pVenta.numeroGradoLocal,
					SerialIdentificador = pVenta.identificadorWeb,
					ReferenciaVenta = Guid.Parse(pVenta.numeroAutorizacionOnLine),
					DetalleVentaVentaMasterOnline =
					{
                        IdDetalle = pVenta.idVentaLocal,
						Cantidad = double.Parse(pVenta.volumen.ToString()),
						Ppu = double.Parse(pVenta.precio.ToString()),
						Kilometraje = pKilometraje,
						ValorTotal = double.Parse(pVenta.dinero.ToString()),
						VolIni = double.Parse(pVenta.volumenInicial.ToString()),
						VolFin = double.Parse(pVenta.volumenFinal.ToString()),
                        IdProducto = pCodProductoSistema
                    }
                };
                // The request text is stored before the network call, so it stays available to the
                // caller even if the call fails.
                jsonSolicitud = JsonService.SerializeJSon<VentaMasterOnlineModel>(TramaSolicitud);
                var credenciales = JsonService.SerializeJSon<CredencialModel>(TramaModel);

                ServiceSkyClient serviceAutogas = new ServiceSkyClient();
                // The reply is used as a plain status string, not deserialized, unlike the release
                // call.
                string jsonSolicitudRespuesta = serviceAutogas.RegistrarVentasGasMO(jsonSolicitud, credenciales);
                jsonRespuesta = jsonSolicitudRespuesta;

                // Only the exact text "00" counts as success; "0", padded text or a JSON object
                // all return false. A null reply throws on ToUpper and ends in the catch.
                if (jsonSolicitudRespuesta.ToUpper() == "00")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Metodo liberar autorizacion
        /// </summary>
        /// <param name="pNumeroAutorizacionOnLine"></param>
        /// <returns></returns>

        public bool LiberarAutorizacion(string pNumeroAutorizacionOnLine, int pCodEstacionSistema, out string jsonSolicitud, out string jsonRespuesta)
        {
            jsonSolicitud = "";
            jsonRespuesta = "";
            // Local copies of the credential fields; they change nothing, since the strings are
            // the same references.
            var usuarioBd = _UsuarioBd;
            var passBd = _PasswordBd;
            try
            {
                // Guid.Parse runs before any network call, so a malformed reference returns false
                // with jsonSolicitud still "" and no request sent.
                string tramaJson = JsonService.SerializeJSon<TramaLiberarModel>(new TramaLiberarModel
                {
                    NumeroAutorizacion = Guid.Parse(pNumeroAutorizacionOnLine),
                    IdEstacion = pCodEstacionSistema.ToString(),
                    UsuarioBd = usuarioBd,
                    PasswordBd = passBd
                });

                jsonSolicitud = tramaJson;

                // The using block disposes the WCF client. If the channel is faulted, disposing
                // can throw; that exception is caught below and the method returns false.
                using (ServiceSkyClient client = new ServiceSkyClient())
                {
					jsonRespuesta = client.LiberarAutorizacionesMO(tramaJson);
                    // The reply here is JSON, unlike the bare status string the sale calls
                    // compare, so the code sits inside an object.
                    RespuestaLiberarModel respuesta = JsonService.DeserializeJSon<RespuestaLiberarModel>(jsonRespuesta);

					// The null checks cover a reply that deserializes to null or lacks
					// CodRespuesta; both return false instead of throwing.
					if (respuesta != null && respuesta.CodRespuesta != null && respuesta.CodRespuesta.ToUpper() == "00")
					{
						return true;
					} else
                    {
						return false;
					}
                }
            }
            catch (Exception e)
            {
                return false;
            }
        }


        /// <summary>
        /// Reports a cash sale with no authorization reference and kilometraje 0. Both "00" and "0"
        /// count as success here, while the card path accepts only "00".
        /// </summary>
        public bool subirVentaEfectivo(Venta venta, int pCodProductoSistema, int pCodEstacionSistema, out string jsonSolicitud, out string jsonRespuesta)
        {
            jsonSolicitud = "";
            jsonRespuesta = "";
            try
            {
                // The credentials go as a separate serialized argument, the same way as in
                // InsertarVenta.
                var TramaModel = new CredencialModel
                {
                    UsuarioBd = _UsuarioBd,
                    PasswordBd = _PasswordBd,
                    IdEstacion = pCodEstacionSistema.ToString()
                };


                // idVentaLocal fills IdDetalle and ConsecVenta here and both ConsecVenta and
                // IdVentaEstacion in the header, so all four carry the same number. IdProducto is
                // sent as a string.
                var TramaVentaDetalle = new DetalleVentaMOLModel
                {
                    IdDetalle = venta.idVentaLocal,
                    Cantidad = double.Parse(venta.volumen.ToString()),
                    Ppu = double.Parse(venta.precio.ToString()),
                    Kilometraje = 0,
                    ValorTotal = double.Parse(venta.dinero.ToString()),
                    VolIni = double.Parse(venta.volumenInicial.ToString()),
                    VolFin = double.Parse(venta.volumenFinal.ToString()),
                    ConsecVenta = venta.idVentaLocal,
                    IdProducto = pCodProductoSistema.ToString()
                };

                // The header carries no authorization reference and no vehicle serial; the station
                // id is a string here, while the card frame sets it from the int.
                var TramaVentaCabecera = new VentaMOLModel
                {
                    ConsecVenta = venta.idVentaLocal,
                    IdVentaEstacion = venta.idVentaLocal,
                    FechaIni = DateTime.SpecifyKind(venta.fechaInicial, DateTimeKind.Utc),
                    FechaFin = DateTime.SpecifyKind(venta.fechaFinal, DateTimeKind.Utc),
                    IdEstacion = pCodEstacionSistema.ToString(),
                    Posicion = venta.numeroPosicionLocal,
                    Manguera = venta.numeroGradoLocal,
                    DetalleVentaVentaMasterOnline = TramaVentaDetalle
                };
                // Serialized before the service call, so the request text is available to the
                // caller even when the call throws.
                jsonSolicitud = JsonService.SerializeJSon<VentaMOLModel>(TramaVentaCabecera);

                var credenciales = JsonService.SerializeJSon<CredencialModel>(TramaModel);

                ServiceSkyClient serviceAutogas = new ServiceSkyClient();
                jsonRespuesta = serviceAutogas.RegistrarVentasEfectivoMO(jsonSolicitud, credenciales);
                // Compared without ToUpper, so a null reply simply fails both tests and returns
                // false without an exception.
                if (jsonRespuesta == "00" || jsonRespuesta == "0")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Request frame for authorization. Every member is a string, so the numeric values are sent as
    /// JSON strings, and the credentials travel inside this frame rather than as a separate
    /// argument.
    /// </summary>
    [DataContract]
    public class TramaModel
    {
        [DataMember]
        public string TipoSistema { get; set; }

        [DataMember]
        public string Serial { get; set; }

        [DataMember]
        public string Codigoproducto { get; set; }

        [DataMember]
        public string Kilometraje { get; set; }

        [DataMember]
        public string IdEstacion { get; set; }

        [DataMember]
        public string UsuarioBd { get; set; }

        [DataMember]
        public string PasswordBd { get; set; }

        [DataMember]
        public string Ppu { get; set; }
    }

    /// <summary>
    /// Authorization reply. The JSON must match these member names for DataContract
    /// deserialization. Idvehiculo is nullable, so it can be absent.
    /// </summary>
    [DataContract]
    public class RespuestaModel
    {
        [DataMember]
        public string CodRespuesta { get; set; }

        /// <summary>
        /// Not nullable, so a reply without this member deserializes to the default GUID rather
        /// than null.
        /// </summary>
        [DataMember]
        public Guid IdReferenciaventa { get; set; }

        /// <summary>
        /// The money and limit members mix double, int and float, so the float counters such as
        /// VolDia hold fewer significant digits than the double amounts.
        /// </summary>
        [DataMember]
        public double SaldoEstimado { get; set; }

        [DataMember]
        public int? Idvehiculo { get; set; }

        [DataMember]
        public string Nombre { get; set; }

        [DataMember]
        public string Placa { get; set; }
        [DataMember]
        public double ValorAutorizado { get; set; }

        [DataMember]
        public double ValorReservado { get; set; }

        /// <summary>
        /// Only read and assigned here, as zero in the fallback reply; its values are interpreted
        /// by callers.
        /// </summary>
        [DataMember]
        public int ModoControl { get; set; }

        [DataMember]
        public int TipoTransaccion { get; set; }
        [DataMember]
        public int Nivel { get; set; }

        [DataMember]
        public double Ppu { get; set; }

        [DataMember]
        public int IdPrecioEstacion { get; set; }

        [DataMember]
        public int VisitaDia { get; set; }

        [DataMember]
        public int VisitaSem { get; set; }

        [DataMember]
        public int VisitaMes { get; set; }

        [DataMember]
        public float VolDia { get; set; }

        [DataMember]
        public float VolSem { get; set; }

        [DataMember]
        public float VolMes { get; set; }

        [DataMember]
        public float DinDia { get; set; }

        [DataMember]
        public float DinSem { get; set; }

        [DataMember]
        public float DinMes { get; set; }

        /// <summary>
        /// Set by this class only in the fallback path, where it holds "Error Autogas: " followed
        /// by the parse exception text; a successful parse takes it from the reply.
        /// </summary>
        [DataMember]
        public string DescError { get; set; }
    }

    /// <summary>
    /// Release frame; NumeroAutorizacion is a Guid, so LiberarAutorizacion parses the caller's text
    /// before building it.
    /// </summary>
    [DataContract]
    public class TramaLiberarModel
    {
        [DataMember]
        public Guid NumeroAutorizacion { get; set; }

        [DataMember]
        public string IdEstacion { get; set; }

        [DataMember]
        public string UsuarioBd { get; set; }

        [DataMember]
        public string PasswordBd { get; set; }
    }

    /// <summary>
    /// Sent as the separate second argument of both sale calls; the authorization and release
    /// frames embed the same two credential values instead.
    /// </summary>
    [DataContract]
    public class CredencialModel
    {
        [DataMember]
        public string UsuarioBd { get; set; }

        [DataMember]
        public string PasswordBd { get; set; }

        [DataMember]
        public string IdEstacion { get; set; }
    }

    /// <summary>
    /// IdProducto is int here but string in DetalleVentaMOLModel; the card and cash calls send it
    /// with different JSON types.
    /// </summary>
    [DataContract]
    public class DetalleVentaMasterOnlineModel
    {
        [DataMember]
        public int IdDetalle { get; set; }

        [DataMember]
        public double Cantidad { get; set; }

        [DataMember]
        public double Ppu { get; set; }

        [DataMember]
        public double Kilometraje { get; set; }

        [DataMember]
        public double ValorTotal { get; set; }

        /// <summary>
        /// Nullable here but not in DetalleVentaMOLModel, so only the card detail can leave volumes
        /// empty.
        /// </summary>
        [DataMember]
        public double? VolIni { get; set; }

        [DataMember]
        public double? VolFin { get; set; }

		/// <summary>
		/// Present in the contract so it is serialized even when unset, in which case it goes as 0.
		/// </summary>
		[DataMember]
		public int ConsecVenta { get; set; }
		[DataMember]
		public int IdProducto { get; set; }
    }

    /// <summary>
    /// Detail line of the cash sale frame; every numeric member is non-nullable and IdProducto is
    /// text, filled from the product code with ToString.
    /// </summary>
    [DataContract]
    public class DetalleVentaMOLModel
    {
        [DataMember]
        public int IdDetalle { get; set; }

        [DataMember]
        public double Cantidad { get; set; }

        [DataMember]
        public double Ppu { get; set; }

        [DataMember]
        public double Kilometraje { get; set; }

        [DataMember]
        public double ValorTotal { get; set; }

        [DataMember]
        public double VolIni { get; set; }

        /// <summary>
        /// Non-nullable, so the cash frame always sends a number, at least 0, for both volume
        /// readings.
        /// </summary>
        [DataMember]
        public double VolFin { get; set; }

        [DataMember]
        public int ConsecVenta { get; set; }

        [DataMember]
        public string IdProducto { get; set; }
    }


    /// <summary>
    /// CodRespuesta can be null when missing from the reply; the caller checks for that before
    /// comparing.
    /// </summary>
    [DataContract]
    public class RespuestaLiberarModel
    {
        [DataMember]
        public string CodRespuesta { get; set; }
        /// <summary>
        /// Parsed from the release reply but not read by LiberarAutorizacion, which checks only
        /// CodRespuesta.
        /// </summary>
        [DataMember]
        public Guid IdReferenciaventa { get; set; }
    }
}
