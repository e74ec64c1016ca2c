using IOTWebClient.ServiceMasterOnline;
using System;
using System.Runtime.Serialization;
using System.Web;

namespace IOTWebClient.MasterOnline
{
    /// <summary>
    /// Wraps the fleet-credit service client. Each call sends its data as a JSON string and reads a
    /// JSON string back. Every call carries the database user and password that the constructor reads
    /// from the UsuarioBdMasterOnline and PasswordBdMasterOnline settings.
    /// A response code of "00" is the only value treated as success.
    /// </summary>
    public class MasterOnlineService
    {
        private string _PasswordBd;
        private string _UsuarioBd;

        /// <summary>
        /// Constructor
        /// </summary>
        public MasterOnlineService()
        {
            //Credenciales de la Base de Datos del IOT
            _PasswordBd = System.Configuration.ConfigurationManager.AppSettings["PasswordBdMasterOnline"];
            _UsuarioBd = System.Configuration.ConfigurationManager.AppSettings["UsuarioBdMasterOnline"];
        }

        /// <summary>
        /// Metodo de Autorizacion del Suministro
        /// </summary>
        /// <param name="pCodProductoSistema">Producto que esta solicitando el cupo</param>
        /// <param name="pCodEstacionSistema">Estacion (Surtidor) donde esta solicitando el cupo</param>
        /// <param name="pKilometraje">Kilometraje del Vehiculo que esta Solicitando</param>
        /// <param name="pIdentificadorWeb">Identificador de la Placa o llavero para identificar la persona</param>
        /// <returns></returns>
        public RespuestaModel AutorizacionMasterOnline(int pCodProductoSistema, int pCodEstacionSistema, int pKilometraje, string pIdentificadorWeb)
        {
            // TipoSistema goes out as an empty string. The vehicle is identified by Serial alone,
            // which is the tag or fob identifier passed in.
            TramaModel lTramaAutorizacionOnLine;
            //Convertir Modelo de Datos
            lTramaAutorizacionOnLine = new TramaModel()
            {
                Codigoproducto = pCodProductoSistema.ToString(),
                IdEstacion = pCodEstacionSistema.ToString(),
                Kilometraje = pKilometraje.ToString(),
                PasswordBd = _PasswordBd,
                Serial = pIdentificadorWeb,                
                TipoSistema = "", //No se envia nada xq es idfenficador Web se busca directamente por el.Colocar vaior mayor a 100 cuando la pistola no es mayor a 100
                UsuarioBd = _UsuarioBd
            };

            //Serializar Informacion
            string pTrama = JsonService.SerializeJSon(lTramaAutorizacionOnLine);

            //Crear Instacia del Cliente del Servicio de Master Online
            ServiceMasterOnlineClient lcliente = new ServiceMasterOnlineClient();

            // Autorizacion
            string pResultado = lcliente.AutorizacionSuministroMO(pTrama);

            //Deserializar Respuesta
            RespuestaModel lRespuesta = JsonService.DeserializeJSon<RespuestaModel>(pResultado);

            // The response is returned without checking CodRespuesta. Callers must check for "00"
            // before using ValorAutorizado, Ppu or the limits. A missing GUID deserializes as
            // Guid.Empty.
            return lRespuesta;
        }

        /// <summary>
        /// Metodo para Insertar la Venta
        /// </summary>
        /// <param name="pVenta">Venta que se va a resgistrar (Modelo de Datos de la IOT)</param>
        /// <param name="pCodProductoSistema">Producto que esta solicitando el cupo</param>
        /// <param name="pCodEstacionSistema">Estacion (Surtidor) donde esta solicitando el cupo</param>
        /// <param name="pKilometraje">Kilometraje del Vehiculo que esta Solicitando</param>
        /// <returns></returns>
        public bool InsertarVenta(Entidades.Venta pVenta, int pCodProductoSistema, int pCodEstacionSistema, int pKilometraje)
        {
            bool lResultado = false;
            CredencialModel pCredenciales = new CredencialModel();
            pCredenciales.UsuarioBd = _UsuarioBd;
            pCredenciales.PasswordBd = _PasswordBd;
            pCredenciales.IdEstacion = pCodEstacionSistema.ToString();

            // create a descriptor for the requred culture 
            System.Globalization.NumberFormatInfo provider = new System.Globalization.NumberFormatInfo();
            provider.CurrencyDecimalSeparator = ".";

            string cadena = string.Empty;
            // The whole conversion is inside this try block. If the authorization number is not a
            // GUID, Guid.Parse throws and the sale is reported as not registered. The
            // double.Parse(x.ToString()) conversions format and parse with the same current
            // culture, so they round-trip; the provider above is not passed to them.
            try
            {
                //Convertir Modelo de Datos
                string lMensajeTrama = JsonService.SerializeJSon<VentaMasterOnlineModel>(new VentaMasterOnlineModel()
                {
                    IdVentaEstacion = pVenta.idVenta,
                    FechaIni = pVenta.fechaInicial,
                    FechaFin = pVenta.fechaFinal,
                    IdEstacion = pCodEstacionSistema,
                    Posicion = pVenta.numeroPosicionLocal,
                    Manguera = pVenta.numeroGradoLocal,
                    SerialIdentificador = pVenta.identificadorWeb,                    
                    ReferenciaVenta = Guid.Parse(pVenta.numeroAutorizacionOnLine),
                    DetalleVentaVentaMasterOnline = new DetalleVentaMasterOnlineModel()
                    {
                        IdDetalle = pVenta.idVenta,
                        Cantidad = double.Parse(pVenta.volumen.ToString()),
                        Ppu = double.Parse(pVenta.precio.ToString()),
                        Kilometraje = pKilometraje,
                        ValorTotal = double.Parse(pVenta.dinero.ToString()),
                        VolIni= double.Parse(pVenta.volumenInicial.ToString()),
                        VolFin= double.Parse(pVenta.volumenFinal.ToString()),
                        IdProducto = pCodProductoSistema
                    }

                });

                //Serializar Credenciales
                string lCredenciales = JsonService.SerializeJSon<CredencialModel>(pCredenciales);

                //Crear Instacia del Cliente del Servicio de Master Online
                ServiceMasterOnlineClient lcliente = new ServiceMasterOnlineClient();

                //Enviar Datos a Master Online
                if (lcliente.RegistrarVentasGasMO(lMensajeTrama,lCredenciales).ToUpper()=="00")
                {
                    // ToUpper does nothing to the digits in "00". If the service returns null,
                    // ToUpper throws and the catch below turns that into false.
                    lResultado = true;
                }
                else
                {
                    lResultado = false;
                }
            }
            catch (Exception e)
            {
                // A failed parse, a transport error and a rejected sale all end here as the same
                // false. Callers cannot tell a network fault from a refused sale.
                lResultado = false;
            }           

            return lResultado;
        }

        /// <summary>
        /// Insertar Precio
        /// </summary>
        /// <param name="pCodEstacionSistema">Estacion (Surtidor) donde esta solicitando el cupo</param>
        /// <param name="pCodigoProductoSistema">Producto que esta Cambiando Precio</param>
        /// <param name="precioProducto">Precio del Producto</param>
        /// <param name="pNivelPrecio">Nivel del Surtidor</param>
        /// <returns></returns>
        public bool InsertarPrecio(int pCodEstacionSistema, int pCodigoProductoSistema, decimal precioProducto, int pNivelPrecio)
        {            
            //Inicializar Resultado
            bool lResultado = false;

            //Credenciales de Bases de Datos
            CredencialModel pCredenciales = new CredencialModel();
            pCredenciales.UsuarioBd = _UsuarioBd;
            pCredenciales.PasswordBd = _PasswordBd;
            pCredenciales.IdEstacion = pCodEstacionSistema.ToString();


            string pMensajeTrama = string.Empty;
            string pResultado = string.Empty;

            // The Id fields are sent as 0. Only the product code, the price and the price level
            // carry data. Both dates use local time, so FechaCreacion and FechaModificacion are
            // equal apart from clock ticks.
            try
            {
                //Convertir Modelo de Datos
                pMensajeTrama = JsonService.SerializeJSon<PrecioMasterOnlineModel>(new PrecioMasterOnlineModel()
                {
                    CodigoProducto = new CodigoProductoSistemaModel()
                    {
                        CodigoProducto = pCodigoProductoSistema.ToString(),
                        IdProducto = 0,
                        IdTipoSistema = 0,
                        IdCodigoProductoSistema = 0
                    },
                    PrecioProducto = new PrecioProductoModel()
                    {
                        IdPrecioProducto = 0,
                        Precio = double.Parse(precioProducto.ToString()),
                        IdProducto = 0,
                        IdNivel = pNivelPrecio,
                        Activo = true,
                        FechaCreacion = DateTime.Now,
                        FechaModificacion = DateTime.Now
                        
                    }


                });

                //Serializar
                string lCredenciales = JsonService.SerializeJSon<CredencialModel>(pCredenciales);

                //Crear Instacia del Cliente del Servicio de Master Online
                using (ServiceMasterOnlineClient lcliente = new ServiceMasterOnlineClient())
                {
                    //Enviar Datos a Master Online
                    pResultado = lcliente.InsertarCambioPrecioMO(pMensajeTrama, lCredenciales);

                    //Deserializar Respuesta
                    RespuestaPrecioModel lRespuesta = JsonService.DeserializeJSon<RespuestaPrecioModel>(pResultado);

                    //Validar Respuesta
                    if (lRespuesta.CodRespuesta.ToUpper()=="00")
                    {
                        // Any code other than "00" leaves the result false. So does a null
                        // CodRespuesta, because the NullReferenceException is caught below.
                        lResultado = true;
                    }


                }
            }
            catch (Exception e)
            {
                
            }


            // An exception in serialization, transport or parsing leaves the result at its initial
            // false.
            return lResultado;

        }

        /// <summary>
        /// Liberar Autorizacion
        /// </summary>
        /// <param name="pNumeroAutorizacionOnLine">Autorizacion a Liberar</param>
        /// <param name="pCodEstacionSistema">Estacion (Surtidor) donde pertenece el cupo</param>
        /// <returns></returns>
        public bool LiberarAutorizacion(string pNumeroAutorizacionOnLine, int pCodEstacionSistema)
        {

            //Crear Transaccion
            string pUsuarioBd = _UsuarioBd;
            string pPasswordBd = _PasswordBd;

            string pResultado = string.Empty;
            string pSerializeTrama = string.Empty;

            // The authorization number must be a GUID string. Any other value throws
            // FormatException, and the method returns false before any service call is made.
            try
            {
                //Convertir Modelo de Datos
                pSerializeTrama = JsonService.SerializeJSon<TramaLiberarModel>(new TramaLiberarModel()
                {
                    NumeroAutorizacion = Guid.Parse(pNumeroAutorizacionOnLine),
                    IdEstacion = pCodEstacionSistema.ToString(),
                    UsuarioBd = pUsuarioBd,
                    PasswordBd = pPasswordBd
                });

                //Crear Instacia del Cliente del Servicio de Master Online
                using (ServiceMasterOnlineClient lcliente = new ServiceMasterOnlineClient())
                {
                    //Enviar al Servicio
                    pResultado = lcliente.LiberarAutorizacionesMO(pSerializeTrama);
                }

                //Deserializar
                RespuestaLiberarModel lRespuesta = JsonService.DeserializeJSon<RespuestaLiberarModel>(pResultado);

                //Validar Respuesta
                if (lRespuesta.CodRespuesta.ToUpper()=="00")
                {
                    // The client is disposed before the response is deserialized. This is fine
                    // because the response is already a plain string at that point.
                    return true;
                }

            }
            catch (Exception e)
            {
                // Failures return false, the same value as a rejected release. Callers cannot
                // retry selectively.
                return false;
            }


            // Reached when the service answers with a code other than "00".
            return false;

        }


    }

    #region MASTER ONLINE

    //PRECIO
    [DataContract]
    public class PrecioMasterOnlineModel
    {
        /// <summary>
        /// For models built in code, this keeps both nested objects non-null, so callers can set
        /// fields without creating them first.
        /// </summary>
        public PrecioMasterOnlineModel()
        {
            PrecioProducto = new PrecioProductoModel();
            CodigoProducto = new CodigoProductoSistemaModel();
        }
        [DataMember]
        public CodigoProductoSistemaModel CodigoProducto { get; set; }
        [DataMember]
        public PrecioProductoModel PrecioProducto { get; set; }
    }   
    /// <summary>
    /// This class has no DataContract attribute. The data contract serializer therefore writes all
    /// public read/write properties, including FechaModificacion when it is null.
    /// </summary>
    public class PrecioProductoModel
    {
        public int IdPrecioProducto { get; set; }
        public DateTime FechaCreacion { get; set; }
        public DateTime? FechaModificacion { get; set; }
        public double Precio { get; set; }
        public bool Activo { get; set; }

        public int IdProducto { get; set; }

        public int IdNivel { get; set; }
    }

    //RESPUESTAPRECIO
    [DataContract]
    public class RespuestaPrecioModel
    {
        [DataMember]
        public string CodRespuesta { get; set; }
    }

    //VENTA
    [DataContract]
    public class VentaMasterOnlineModel
    {
        public VentaMasterOnlineModel()
        {
            DetalleVentaVentaMasterOnline = new DetalleVentaMasterOnlineModel();
        }
        /// <summary>
        /// InsertarVenta never sets ConsecVenta, so it is always sent as 0. IdIdentificador and
        /// IdConductor are also left unset and go out as null; the vehicle is sent through
        /// SerialIdentificador instead.
        /// </summary>
        [DataMember]
        public int ConsecVenta { get; set; }

        [DataMember]
        public int? IdVentaEstacion { get; set; }

        [DataMember]
        public DateTime FechaIni { get; set; }

        [DataMember]
        public DateTime FechaFin { get; set; }

        [DataMember]
        public int Posicion { get; set; }

        [DataMember]
        public int Manguera { get; set; }

        [DataMember]
        public int? IdIdentificador { get; set; }

        /// <summary>
        /// Holds the authorization GUID returned by AutorizacionMasterOnline. This GUID links the
        /// sale to its authorization.
        /// </summary>
        [DataMember]
        public Guid ReferenciaVenta { get; set; }

        [DataMember]
        public int? IdConductor { get; set; }

        /// <summary>
        /// Unlike the string IdEstacion in the other models, this one is numeric. It holds the same
        /// station code without ToString.
        /// </summary>
        [DataMember]
        public int? IdEstacion { get; set; }

        [DataMember]
        public string SerialIdentificador { get; set; }

        [DataMember]
        public DetalleVentaMasterOnlineModel DetalleVentaVentaMasterOnline { get; set; }
    }

    //TRAMA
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
    }

    //RESPUESTA
    [DataContract]
    public class RespuestaModel
    {
        [DataMember]
        public string CodRespuesta { get; set; }
        /// <summary>
        /// This is the reference a later sale or release must send back. A response without it
        /// gives Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid IdReferenciaventa { get; set; }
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
        /// <summary>
        /// Volume and money totals here are float, while the authorized amounts above are double.
        /// Converting float values to double can show extra digits, for example 12.3f becomes
        /// 12.300000190734863.
        /// </summary>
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
    }

    //LIBERAR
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
    /// The response to a release. CodRespuesta "00" means the authorization was released.
    /// </summary>
    [DataContract]
    public class RespuestaLiberarModel
    {
        [DataMember]
        public string CodRespuesta { get; set; }
        /// <summary>
        /// Echoes the reference of the released authorization. LiberarAutorizacion only checks
        /// CodRespuesta and ignores this value.
        /// </summary>
        [DataMember]
        public Guid IdReferenciaventa { get; set; }
    }


    #endregion
}
