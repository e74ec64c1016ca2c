using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Security.Authentication;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using Entidades;
using Entidades.Leal;
using Newtonsoft.Json;
using System.Web.Helpers;

namespace IOTWebClient.Leal
{
    /// <summary>
    /// Servicio de leal, esta clase permite llegar a los servicios de Leal 
    /// que administran en si el comportamiento y mantenimiento de los 
    /// beneficios de fidelizacion
    /// </summary>
    public class FidelizacionLealService
    {
        /// <summary>
        /// Token por el cual se accede a la aplicacion de lealtad
        /// </summary>
        private string accessToken;
        /// <summary>
        /// Fecha en la que el JWT deja de ser valido
        /// </summary>
        private DateTime accessTokenExpirationDate;

        #region servicios redireccionados

        /// <summary>
        /// Conexion a la url donde se enceuntra el login que da valides segun el comercio 
        /// </summary>
        private string login = ConfigurationManager.AppSettings["UrlLeal"] + "/com_usuarios/login";
        /// <summary>
        /// Conexion a la url donde se enceuntra la url con la que se obtienen el la 
        /// informacion del usuario en Leal
        /// </summary>
        private string infoUsuarioMe = ConfigurationManager.AppSettings["UrlLeal"] + "/com_usuarios/me";
        /// <summary>
        /// Conexion a la url donde se enceuntra la url con la que se obtiene la 
        /// informacion de la sucursal correspondiente 
        /// </summary>
        private string infoSucursal = ConfigurationManager.AppSettings["UrlLeal"] + "/com_sucursales/sucursales_comercio/{0}";
        /// <summary>
        /// Conexion a la url donde se encuentra la url con la que se recupera la informacion 
        /// del usuario que concuerde 
        /// </summary>
        private string infoCliente = ConfigurationManager.AppSettings["UrlLeal"] + "/usu_usuarios/buscar_usuario/{0}/{1}?soloCedula=s&codPais=CO";
        /// <summary>
        /// Conexion a la url donde se encuentra la url con la que se recuperan los datos
        /// de los premios canjeados por el cliente en dicho comercio, esto implica tener 
        /// validar la cedula del cliente. 
        /// </summary>
        private string infoPremios = ConfigurationManager.AppSettings["UrlLeal"] + "/com_premios/consultar_premios_comercio/{0}/{1}";
        /// <summary>
        /// Url por medio de la cual se envia el codigo de verificacion al cliente, necesario para 
        /// hacer el redimir de puntos en el comercio.
        /// </summary>
        private string otpPoints = ConfigurationManager.AppSettings["UrlLeal"] + "/usu_historial_puntos/generarOTPRedencion";
        /// <summary>
        /// Url por medio de la cual se confirma la redencion de puntos y se genera la asociacion 
        /// de dichos puntos al cliente.
        /// </summary>
        private string redimirPuntos = ConfigurationManager.AppSettings["UrlLeal"] + "/usu_historial_puntos/redimir_puntos";
        /// <summary>
        /// Conexion a la Url que busca la informacion del cliente sin tener que consultar el pais previamente,
        /// esto para determinar a primera instancia si la cedula le pertenece al cliente, en caso de existir, 
        /// entonces lanza una excepcion, esto permite evitar el proceso de registro, y agilizar el tiempo de registro al instante,
        /// puesto que la informacion solicitada en el error es la misma que necesita el proceso de registro para 
        /// completar el formulario.
        /// </summary>
        private string infoClienteSinPais = ConfigurationManager.AppSettings["UrlLeal"] + "/usu_usuarios/buscar_usuario/{0}/{1}";
        /// <summary>
        /// url donde se obtiene todos los premios activos en el comercio, para presentarselo al actor
        /// y que redima.
        /// </summary>
        private string infoPremiosGeneral = ConfigurationManager.AppSettings["UrlLeal"] + "/com_premios/listar_premios_comercios/{0}";
        /// <summary>
        /// Url por la cual se carga puntos al cliente mediante un voucher de pago en la solicitud
        /// </summary>
        private string cargarPuntos = ConfigurationManager.AppSettings["UrlLeal"] + "/usu_historial_puntos/cargar_puntos";
        /// <summary>
        /// Conexion a la url donde se envia el detalle de la factura para que Leal maneje los productos que vendio 
        /// la estacion.
        /// </summary>
        private string detalleFactura = ConfigurationManager.AppSettings["UrlLeal"] + "/com_facturas/detalles_factura";
        #endregion

        #region servicios LealCoins

        /// <summary>
        /// Url que permite logearse en los servicios del plus de leal coins.
        /// </summary>
        private string loginLealCoins = ConfigurationManager.AppSettings["UrlLealCoins"] + "/usuarios/login_cajero";
        /// <summary>
        /// Url del plus que permite buscar la información de la persona en el comercio, utilizando el 
        /// endpoint de la fidelizacion de leal.
        /// </summary>
        private string buscarUsuarioLealCoins = ConfigurationManager.AppSettings["UrlLeal"] + "/usu_usuarios/buscar_usuario/{0}/{1}?soloCedula=s&codPais=CO";
        /// <summary>
        /// Url que permite verificar el uid, pudiendo validar asi si es una wallet o si es un cliente.
        /// </summary>
        private string consultarUIDLealCoins = ConfigurationManager.AppSettings["UrlLealCoins"] + "/usuarios/consultar_uid/{0}/{1}";
        /// <summary>
        /// Url que permite validar el saldo del cliente en leal coins.
        /// </summary>
        private string validarSaldoLealCoins = ConfigurationManager.AppSettings["UrlLealCoins"] + "/comercios/validar_saldo_leal_coins";
        /// <summary>
        /// Url que permite generar el código que el cliente debe escanear o escribir.
        /// </summary>
        private string generarCodigoLealCoins = ConfigurationManager.AppSettings["UrlLealCoins"] + "/comercios/generar_codigo_leal_coins";
        /// <summary>
        /// Url que permite pagar la factura de leal coins.
        /// </summary>
        private string pagarFacturaLealCoins = ConfigurationManager.AppSettings["UrlLealCoins"] + "/comercios/pagar_factura_leal_coins";
        private string acumularLealCoins = ConfigurationManager.AppSettings["UrlLealCoins"] + "/comercios/acumular_leal_coins";

        #endregion

        /// <summary>
        /// Metodo LOGIN, permite realizar al autenticaion del comercio con Leal y recuperar el
        /// usuario a quien le pertenece 
        /// </summary>
        /// <param name="usuario">Correo asociado y aprendido de la estacion</param>
        /// <param name="contraseña">contraseña aprendida de la estacion</param>
        /// <param name="obj">Retorna el objeto obtenido en el Login de Leal</param>
        /// <returns>True, Mensaje de confirmacion,
        ///          False, Mensaje del error si es que tiene
        /// </returns>
        public bool Login(string usuario, string contraseña, out object obj)
        {
            // Every path below assigns obj before returning, as the out parameter requires, so
            // callers can always read code and message from it whether the call worked or not.
            bool fueExitoso;

            try
            {
                // The anonymous object becomes the JSON body; its property names (email, password)
                // are the field names the login endpoint receives, so renaming them changes the
                // request.
                object objRequestLogin = new
                {
                    email = usuario,
                    password = contraseña
                };

                string jsonRequest = Json.Encode(objRequestLogin);

                // No Authorization header is sent here, because this call is the one that obtains
                // the token the other methods pass as bearer.
                WebRequest requester = WebRequest.Create(this.login);
                requester.Method = "POST";
                requester.ContentType = "application/json";

                // The body is written and the writer closed before GetResponse, so the whole JSON
                // has been sent before the response is awaited; moving GetResponse earlier would
                // send the request without its body.
                StreamWriter postData = new StreamWriter(requester.GetRequestStream());
                postData.Write(jsonRequest);
                postData.Close();
                // GetResponse throws a WebException for non-success HTTP statuses and for network
                // failures, so those cases go to the outer catch and never reach the code check.
                WebResponse webResponse = requester.GetResponse();

                StreamReader postResponseReader = new StreamReader(webResponse.GetResponseStream());
                string responseData = postResponseReader.ReadToEnd();

                // The inner try covers only decoding and reading code, so a body that is not valid
                // JSON becomes a code 500 result instead of an exception for the caller.
                try
                {
                    obj = Json.Decode(responseData);
                    // Only the service's own code field decides success: 100 means success and any
                    // other value, including a missing code, returns false while obj still carries
                    // the decoded reply. The HTTP status alone is not enough.
                    if (((dynamic)obj).code != 100)
                    {
                        fueExitoso = false;
                    }
                    else
                    {
                        fueExitoso = true;
                    }
                }
                catch (Exception exLogin)
                {
                    // On failure obj has the same code and message shape as a service reply, so
                    // callers read both cases the same way; 500 is a local marker and does not
                    // come from the service.
                    obj = new
                    {
                        code = 500,
                        message = exLogin.Message
                    };
                    fueExitoso = false;
                }

                // The reader and response are closed only after the body has been read and
                // decoded, since decoding works on the string already in memory.
                postResponseReader.Close();
                webResponse.Close();
            }
            catch (Exception exReader)
            {
                // Failures before or during the request, such as a bad URL, DNS, TLS, timeout or
                // an HTTP error status, end here with the exception message in place of a service
                // reply.
                obj = new
                {
                    code = 500,
                    message = exReader.Message
                };
                fueExitoso = false;
            }

            return fueExitoso;
        }

        /// <summary>
        /// Metodo en el que se recupera la informacion del usuario en Leal, esto con el fin
        /// de poder tener una referencia obtenida a travez del TOKEN JWT obtenido ya sea en el login o 
        /// en el LoginCajero.
        /// </summary>
        /// <param name="bearer">Token dado por el login de leal, encriptado con el metodo JWT</param>
        /// <param name="obj">objeto de retorno el cual va contener la informacion del usuario</param>
        /// <returns>True, Mensaje de confirmacion,
        ///          False, Mensaje del error si es que tiene
        /// </returns>
        public bool InfoUsuarioMe(string bearer, out object obj)
        {
            // Same pattern as Login, but a GET with no body: the token goes only in the
            // Authorization header.
            bool fueExitoso;

            try
            {
                WebRequest requester = WebRequest.Create(this.infoUsuarioMe);
                requester.Method = "GET";

                // The header value is "Bearer " followed by the token, for example "Bearer
                // eyJ..."; the space after Bearer is required by the bearer scheme.
                requester.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + bearer); 
                
                // A rejected or expired token normally comes back as an HTTP error, which lands in
                // the outer catch as code 500 with the WebException message.
                WebResponse webResponse = requester.GetResponse();

                StreamReader postResponseReader = new StreamReader(webResponse.GetResponseStream());
                string responseData = postResponseReader.ReadToEnd();

                try
                {
                    obj = Json.Decode(responseData);
                    // Success still depends on the service's code being 100, not only on the HTTP
                    // call succeeding.
                    if (((dynamic)obj).code != 100)
                    {
                        fueExitoso = false;
                    }
                    else
                    {
                        fueExitoso = true;
                    }
                }
                catch (Exception exDecode)
                {
                    obj = new
                    {
                        code = 500,
                        message = exDecode.Message
                    };

                    fueExitoso = false;
                }

                postResponseReader.Close();
                webResponse.Close();
            }
            catch (Exception exRequest)
            {
                // Any request failure, including an HTTP error status, is reported as code 500
                // here.
                obj = new
                {
                    code = 500,
                    message = exRequest.Message
                };
                fueExitoso = false;
            }

            return fueExitoso;
        }

        /// <summary>
        /// Metodo en el cual se es capaz de buscar la informacion de la sucursal de manera que, se pueda validar o encapsular
        /// esa informacion en el servicio que se redirecciona para procesar la informacion el plus.
        /// </summary>
        /// <param name="idComercio">Identificacion del comercio correspondiente, esto sea guardado o desde el WebConfigSIA</param>
        /// <param name="bearer">Token dado por medio del login de Leal</param>
        /// <param name="obj">objeto de retorno el cual va a contener la informacion de la sucrusal</param>
        /// <returns>True, Mensaje de confirmacion,
        ///          False, Mensaje del error si es que tiene</returns>
        public bool InfoSucursal(int idComercio, string bearer, out object obj)
        {
            // The comercio id is placed in the path, so a GET like .../sucursales_comercio/25
            // lists the branches of comercio 25.
            bool fueExitoso;

            try
            {
                // String.Format fills {0} with idComercio; an int cannot add path separators or
                // query text to the URL.
                WebRequest requester = WebRequest.Create(
                    String.Format(this.infoSucursal, idComercio));
                requester.Method = "GET";
                
                // Headers must be set before GetResponse; WebRequest does not allow header changes
                // once the request has started.
                requester.Headers.Add(
                    HttpRequestHeader.Authorization, 
                    "Bearer " + bearer);
                WebResponse webResponse = requester.GetResponse();

                StreamReader postResponseReader = new StreamReader(
                    webResponse.GetResponseStream());
                string responseData = postResponseReader.ReadToEnd();

                try
                {
                    obj = Json.Decode(responseData);
                    // Code 100 is the only value treated as success.
                    if (((dynamic)obj).code != 100)
                    {
                        fueExitoso = false;
                    } else
                    {
                        fueExitoso = true;
                    }
                }catch(Exception exSucursal)
                {
                    obj = new
                    {
                        code = 500,
                        message = exSucursal.Message
                    };
                    fueExitoso = false;
                }

                postResponseReader.Close();
                webResponse.Close();

            }
            catch (Exception exReader)
            {
                // Network and HTTP failures become code 500 with the exception message.
                obj = new
                {
                    code = 500,
                    message = exReader.Message
                };
                fueExitoso = false;
            }

            return fueExitoso;

        }

        /// <summary>
        /// Metodo en el cual se le da al cajero la capacidad de poder buscar al cliente mediante la cedula
        /// </summary>
        /// <param name="idComercio">Identificador del comercio a la cual le pertenece el cajero esto para limitar 
        /// la busqueda solo en ese comercio</param>
        /// <param name="cedula">numero de identificacion de la busqueda</param>
        /// <param name="pais">Identificacion del pais en donde se busca al clientro, casi siempre es Colombia</param>
        /// <param name="bearer">token de login de leal</param>
        /// <param name="obj">Objeto que le da el contenido de la informacion del usuario buscado</param>
        /// <returns>True, Mensaje de confirmacion,
        ///          False, Mensaje del error si es que tiene
        /// </returns>
        public bool InfoUsuarioCliente(int idComercio, string cedula, string pais, string bearer, out object obj)
        {
            // Looks up a client by cedula inside one comercio; the country is fixed in the URL's
            // query string rather than taken from a parameter.
            bool fueExitoso;
            try
            {
                
                // {0} is idComercio and {1} is cedula, for example
                // .../buscar_usuario/25/1020304050?soloCedula=s&codPais=CO. cedula is a string
                // placed into the path as given, so a value containing '/' or '?' changes the path
                // or query that is sent.
                WebRequest requester = WebRequest.Create(
                    String.Format(this.infoCliente, idComercio, cedula));
                requester.Method = "GET";

                requester.Headers.Add(
                    HttpRequestHeader.Authorization, 
                    "Bearer " + bearer);
                // A cedula the service does not find may arrive as an HTTP error and land in the
                // outer catch, or as a reply whose code is not 100; both return false.
                WebResponse webResponse = requester.GetResponse();

                StreamReader postResponseReader = new StreamReader(
                    webResponse.GetResponseStream());
                string responseData = postResponseReader.ReadToEnd();

                try
                {
                    obj = Json.Decode(responseData);
                    // A false result can carry the service's decoded reply in obj, so callers can
                    // inspect its message or data.
                    if (((dynamic)obj).code != 100)
                    {
                        fueExitoso = false;
                    }
                    else
                    {
                        fueExitoso = true;
                    }
                }
                catch (Exception exUsuarioCliente)
                {
                    obj = new
                    {
                        code = 500,
                        message = exUsuarioCliente.Message
                    };

                    fueExitoso = false;
                }

                postResponseReader.Close();
                webResponse.Close();
            }
            catch (Exception exReader)
            {
                // Request failures report code 500 with the exception message.
                obj = new
                {
                    code = 500,
                    message = exReader.Message
                };
                fueExitoso = false;
            }

            return fueExitoso;

        }

        /// <summary>
        /// Proceso encargado de permitir buscar al cliente si en peor de los casos no se tiene 
        /// la información del país del cual pertenece.
        /// </summary>
        /// <param name="idComercio">identificador del comercio asociado a la busqueda</param>
        /// <param name="cedula">numero de identificacion del cliente</param>
        /// <param name="bearer">token otorgado por el servicio de loign.</param>
        /// <param name="obj">objeto que depende de la validación si es exitosa o no</param>
        /// <returns>
        /// true => Se realizo correctamente con responsabilidad.<br/>
        /// obj => Objeto con toda la información del cliente.
        /// 
        /// false => Ocurrio un error y no se pudo realizar la busqueda.<br/>
        /// obj => error arrojado por el servidor.  
        /// </returns>
        public bool InfoUsuarioClienteSinPais(int idComercio, string cedula, string bearer, out object obj)
        {
            // Same lookup as InfoUsuarioCliente but without the soloCedula and codPais query, so
            // the service applies its own defaults for those.
            bool fueExitoso;
            try
            {
                // {0} is idComercio and {1} is cedula, for example
                // .../buscar_usuario/25/1020304050 with no query string.
                WebRequest requester = WebRequest.Create(
                    String.Format(this.infoClienteSinPais, idComercio, cedula));
                requester.Method = "GET";

                requester.Headers.Add(
                    HttpRequestHeader.Authorization,
                    "Bearer " + bearer);

                WebResponse webResponse = requester.GetResponse();

                StreamReader postResponseReader = new StreamReader(
                    webResponse.GetResponseStream());
                string responseData = postResponseReader.ReadToEnd();

                try
                {
                    obj = Json.Decode(responseData);
                    // A code other than 100 returns false while obj still holds the decoded reply,
                    // which is where any details the service sends with that code can be read.
                    if (((dynamic)obj).code != 100)
                    {
                        fueExitoso = false;
                    }
                    else
                    {
                        fueExitoso = true;
                    }
                }
                catch (Exception exUsuarioCliente)
                {
                    obj = new
                    {
                        code = 500,
                        message = exUsuarioCliente.Message
                    };

                    fueExitoso = false;
                }

                postResponseReader.Close();
                webResponse.Close();
            }
            catch (Exception exReader)
            {
                // HTTP error statuses end here, so only the exception message is kept and the
                // response body is not read.
                obj = new
                {
                    code = 500,
                    message = exReader.Message
                };
                fueExitoso = false;
            }

            return fueExitoso;

        }

        /// <summary>
        /// Metodo por medio del cual se buscan los premios canjeados por el cliente en el comercio y asi poder 
        /// agilizar el proceso cuando se quiere de forma mas personalizada los premios que tiene un usuario 
        /// canjeado, esto se hace cuando el cajero busca al cliente.
        /// </summary>
        /// <param name="idComercio">identificador del comercio donde se recupera la informacion de los premios</param>
        /// <param name="idUsuario">Identificador del usuario a quien se le quieren extraer los premios canjeado</param>
        /// <param name="bearer">Tocek de respuesta del login</param>
        /// <param name="obj">Retorno de los premios canjeados en el comercio</param>
        /// <returns>True, Mensaje de confirmacion,
        ///          False, Mensaje del error si es que tiene
        /// </returns>
        public bool ConsultaPremios(int idComercio, string idUsuario, string bearer, out object obj)
        {
            // Lists the rewards for one user at one comercio; the user id goes into the path as a
            // string.
            bool fueExitoso;
            try
            {
                // {0} is idComercio and {1} is idUsuario, for example
                // .../consultar_premios_comercio/25/abc123.
                WebRequest requester = WebRequest.Create(
                    String.Format(this.infoPremios, idComercio, idUsuario));
                requester.Method = "GET";

                requester.Headers.Add(
                    HttpRequestHeader.Authorization,
                    "Bearer " + bearer);

                WebResponse webResponse = requester.GetResponse();

                StreamReader postResponseReader = new StreamReader(
                    webResponse.GetResponseStream());
                string responseData = postResponseReader.ReadToEnd();

                try
                {
                    obj = Json.Decode(responseData);
                    // Code 100 is success; an empty reward list with code 100 still returns true.
                    if (((dynamic)obj).code != 100)
                    {
                        fueExitoso = false;
                    }
                    else
                    {
                        fueExitoso = true;
                    }
                }
                catch (Exception exConsulta)
                {
                    obj = new
                    {
                        code = 500,
                        message = exConsulta.Message
                    };

                    fueExitoso = false;
                }

                postResponseReader.Close();
                webResponse.Close();
            }
            catch (Exception exReader)
            {

                // Request or HTTP failures become code 500 with the exception message.
                obj = new
                {
                    code = 500,
                    message = exReader.Message
                };
                fueExitoso = false;
            }

            return fueExitoso;
        }

        /// <summary>
        /// Metodo que trae todos los premios canjeados en el comercio
        /// </summary>
        /// <param name="idComercio">identificador del comercio</param>
        /// <param name="bearer">Token valido</param>
        /// <param name="obj">Objeto que almacena tdoos los premios del comercio</param>
        /// <returns></returns>
        public bool ConsultaPremiosGeneral(int idComercio, string bearer, out object obj)
        {
            // Lists every active reward of the comercio, with no user filter, so the same token
            // and comercio always query the same list.
            bool fueExitoso;
            try
            {
                // Only {0} is used, filled with idComercio.
                WebRequest requester = WebRequest.Create(
                    String.Format(this.infoPremiosGeneral, idComercio));
                requester.Method = "GET";

                requester.Headers.Add(
                    HttpRequestHeader.Authorization,
                    "Bearer " + bearer);

                WebResponse webResponse = requester.GetResponse();

                StreamReader postResponseReader = new StreamReader(
                    webResponse.GetResponseStream());
                string responseData = postResponseReader.ReadToEnd();

                try
                {
                    obj = Json.Decode(responseData);
                    // Success is code 100, the same rule as the other calls.
                    if (((dynamic)obj).code != 100)
                    {
                        fueExitoso = false;
                    }
                    else
                    {
                        fueExitoso = true;
                    }
                }
                catch (Exception exConsulta)
                {
                    obj = new
                    {
                        code = 500,
                        message = exConsulta.Message
                    };

                    fueExitoso = false;
                }

                postResponseReader.Close();
                webResponse.Close();
            }
            catch (Exception exReader)
            {

                // Request failures become code 500.
                obj = new
                {
                    code = 500,
                    message = exReader.Message
                };
                fueExitoso = false;
            }

            return fueExitoso;
        }

        /// <summary>
        /// Metodo que esta encargada de confirmar los datos y cargar los puntos de la factura al cliente
        /// </summary>
        /// <param name="idComercio">Identificador del Comercio</param>
        /// <param name="idSucursal">Identificador de la sucursal</param>
        /// <param name="idCajero">Identificador del cajero</param>
        /// <param name="idUsuario">Identificador de usuario</param>
        /// <param name="valor">Valor de la factura a la cual se le dan puntos</param>
        /// <param name="bearer">token valido</param>
        /// <param name="obj">Objeto que define la respuesta del servicio</param>
        /// <returns>True, Mensaje de confirmacion,
        ///          False, Mensaje del error si es que tiene
        /// </returns>
        public bool CargarPuntos(int idComercio, int idSucursal, string idCajero,
            string idUsuario, decimal valor, string bearer, out object obj)
        {
            // Sends a purchase so the service adds points to the user; each successful call is a
            // separate load on the service side.
            bool fueExitoso;
            try
            {
                // These property names are the fields the cargar_puntos endpoint reads; a rename
                // changes the request.
                object objRequestCargarPuntos = new
                {
                    idComercio = idComercio,
                    idSucursal = idSucursal,
                    idCajero = idCajero,
                    idUsuario = idUsuario,
                    valor = (int)valor
                };

                // The body looks like
                // {"idComercio":25,"idSucursal":3,"idCajero":"c1","idUsuario":"u1","valor":1234}.
                string jsonRequest = Json.Encode(objRequestCargarPuntos);

                WebRequest requester = WebRequest.Create(this.cargarPuntos);
                requester.Method = "POST";
                // The JSON content type is needed so the service parses the body as JSON.
                requester.ContentType = "application/json";

                // Authorization is added before GetRequestStream; WebRequest does not allow header
                // changes once the request stream is open.
                requester.Headers.Add(
                    HttpRequestHeader.Authorization,
                    "Bearer " + bearer); 
                
                // The writer is closed before GetResponse so the full body has been sent first.
                StreamWriter postData = new StreamWriter(requester.GetRequestStream());
                postData.Write(jsonRequest);
                postData.Close();
                WebResponse webResponse = requester.GetResponse();

                StreamReader postResponseReader = new StreamReader(
                    webResponse.GetResponseStream());
                string responseData = postResponseReader.ReadToEnd();

                try
                {
                    obj = Json.Decode(responseData);
                    // The check is written the other way round from the lookup methods but follows
                    // the same rule: only code 100 is success.
                    if (((dynamic)obj).code == 100)
                    {
                        fueExitoso = true;
                    }
                    else
                    {
                        fueExitoso = false;
                    }
                }
                catch (Exception exPuntos)
                {
                    // If the reply cannot be decoded, points may still have been loaded on the
                    // service side; the false result only means this client could not read the
                    // reply.
                    obj = new
                    {
                        code = 500,
                        message = exPuntos.Message
                    };
                    fueExitoso = false;
                }

                postResponseReader.Close();
                webResponse.Close();
            }
            catch (Exception exReader)
            {
                // A timeout also ends here, and the service may have processed the load even then.
                obj = new
                {
                    code = 500,
                    message = exReader.Message
                };
                fueExitoso = false;
            }

            return fueExitoso;
        }

        /// <summary>
        /// Metodo que facilita la generacion de un token que le llega a los cliente que desean 
        /// Redimir. el token es enviado al cliente mediante mensaje de texto enviado por Leal
        /// </summary>
        /// <param name="idComercio">identificador del comercio de quien emite la solicitud</param>
        /// <param name="idSucursal">Identificador de la sucursal del comercio a quien emite la solicitud</param>
        /// <param name="idCajero">Identificar el cajero que atiende</param>
        /// <param name="idUsuario">Identificador del usuario/cliente que ha pedido generar la redención de sus puntos</param>
        /// <param name="idPremio">Identificar del premio que obtiene al realizar la redención de sus puntos</param>
        /// <param name="bearer">token valido</param>
        /// <param name="obj">Respuesta del servicio</param> 
        /// <returns>True, Mensaje de confirmacion,
        ///          False, Mensaje del error si es que tiene
        /// </returns>
        public bool GenerarOTPPoints(int idComercio, int idSucursal, string idCajero,
            string idUsuario, int idPremio, string bearer, out object obj)
        {
            // Requests that the service send an OTP to the client for a specific reward; the OTP
            // is later passed to RedimirPuntos together with the same ids.
            bool fueExitoso = false;
            obj = null;
            try
            {
                // The trailing comma after idCajero is allowed in C# anonymous object initializers
                // and adds no field.
                object objRequestCargarPuntos = new
                {
                    idComercio = idComercio,
                    idSucursal = idSucursal,
                    idPremio = idPremio,
                    idUsuario = idUsuario,
                    idCajero = idCajero,
                };

                // The body carries comercio, branch, reward, user and cashier ids; RedimirPuntos
                // sends the same ids together with codOtp.
                string jsonRequest = Json.Encode(objRequestCargarPuntos);

                WebRequest requester = WebRequest.Create(this.otpPoints);
                requester.Method = "POST";
                requester.ContentType = "application/json";

                // The token must be set before the request stream is opened.
                requester.Headers.Add(
                    HttpRequestHeader.Authorization, 
                    "Bearer " + bearer); 
                
                StreamWriter postData = new StreamWriter(requester.GetRequestStream());
                postData.Write(jsonRequest);
                postData.Close();
                WebResponse webResponse = requester.GetResponse();

                StreamReader postResponseReader = new StreamReader(
                    webResponse.GetResponseStream());
                string responseData = postResponseReader.ReadToEnd();

                try
                {
                    obj = Json.Decode(responseData);
                    // Code 100 means the service accepted the OTP request.
                    if (((dynamic)obj).code == 100)
                    {
                        fueExitoso = true;
                    }
                    else
                    {
                        fueExitoso = false;
                    }
                }
                catch (Exception exPuntos)
                {
                    obj = new
                    {
                        code = 500,
                        message = exPuntos.Message
                    };
                    fueExitoso = false;

                }

                postResponseReader.Close();
                webResponse.Close();
            }
            catch (Exception exReader)
            {
                // Network and HTTP failures become code 500; the caller cannot tell from this
                // whether an OTP was sent.
                obj = new
                {
                    code = 500,
                    message = exReader.Message
                };
                fueExitoso = false;
            }

            return fueExitoso;

        }


        /// <summary>
        /// Metodo que se encarga de la redencion cuando la verificacion es correcta y el token ha sido 
        /// digitado correctamente en el sistema.
        /// </summary>
        /// <param name="idComercio">identificador del comercio de quien emite la solicitud</param>
        /// <param name="idSucursal">Identificador de la sucursal del comercio a quien emite la solicitud</param>
        /// <param name="idCajero">Identificar el cajero que atiende</param>
        /// <param name="idUsuario">Identificador del usuario/cliente que ha pedido generar la redención de sus puntos</param>
        /// <param name="idPremio">Identificar del premio que
        /// obtiene al realizar la redención de sus puntos del comercio definio en idComercio.</param>
        /// <param name="bearer">token valido</param>
        /// <param name="otp">Propiedad que permite controlar si el token de verificacion en el sitema es el mismo
        /// que esta en el comercio, esto con el fin de validar al cliente entre cedula, telefono y token correspondiente</param>
        /// <param name="obj">Respuesta obtenida del redimir Puntos</param>
        /// <returns>True, Mensaje de confirmacion,
        ///          False, Mensaje del error si es que tiene
        /// </returns>
        public bool RedimirPuntos(int idComercio, int idSucursal, string idCajero,
            string idUsuario, int idPremio, string bearer, string otp, out object obj)
        {
            // Confirms the redemption by sending the OTP the client received; the ids should match
            // those used in GenerarOTPPoints for that OTP.
            bool fueExitoso = false;
            try
            {
                // otp goes in the body as codOtp, the field name the service expects.
                object objRequestCargarPuntos = new
                {
                    idComercio = idComercio,
                    idSucursal = idSucursal,
                    idCajero = idCajero,
                    idUsuario = idUsuario,
                    idPremio = idPremio,
                    codOtp = otp
                };

                // Example body:
                // {"idComercio":25,"idSucursal":3,"idCajero":"c1","idUsuario":"u1","idPremio":7,"codOtp":"123456"}.
                string jsonRequest = Json.Encode(objRequestCargarPuntos);

                WebRequest requester = WebRequest.Create(this.redimirPuntos);
                requester.Method = "POST";
                requester.ContentType = "application/json";

                requester.Headers.Add(
                    HttpRequestHeader.Authorization,
                    "Bearer " + bearer);
  
                StreamWriter postData = new StreamWriter(requester.GetRequestStream());
                postData.Write(jsonRequest);
                postData.Close();
                WebResponse webResponse = requester.GetResponse();

                StreamReader postResponseReader = new StreamReader(
                    webResponse.GetResponseStream());
                string responseData = postResponseReader.ReadToEnd();

                try
                {
                    obj = Json.Decode(responseData);
                    // Code 100 means the points were redeemed; any other code, such as for a wrong
                    // or expired OTP, returns false with the service reply in obj.
                    if (((dynamic)obj).code == 100)
                    {
                        fueExitoso = true;
                    }
                    else
                    {
                        fueExitoso = false;
                    }
                }
                catch (Exception exPuntos)
                {
                    // A decode failure here does not show whether the redemption happened on the
                    // service side.
                    obj = new
                    {
                        code = 500,
                        message = exPuntos.Message
                    };
                    fueExitoso = false;

                }

                postResponseReader.Close();
                webResponse.Close();
            }
            catch (Exception exReader)
            {
                // A timeout or dropped connection after sending leaves the redemption outcome
                // unknown to the caller.
                obj = new
                {
                    code = 500,
                    message = exReader.Message
                };
                fueExitoso = false;
            }

            return fueExitoso;

        }

        /// <summary>
        /// Metodo que permite hacerle entrega del detalle de la factura al plus de leal para que ellos 
        /// puedan mostrarlos en el estado de cuenta que pueda realizar el cliente en leal.
        /// </summary>
        /// <param name="idcomercio">identificador del comercio que esta enviando la factura</param>
        /// <param name="idTransaccion">identificador de la transaccion numerico que corresponde a la transaccion</param>
        /// <param name="idCajero">identificador del cajero que esta enviando la información y atendió el servicio solicitado</param>
        /// <param name="idSucrusal">identificador de la sucursal que corresponde </param>
        /// <param name="factura">modelo donde se organiza la información a enviar</param>
        /// <param name="bearer">token valido</param>
        /// <param name="obj">objeto que permite devolver el objeto de la lectura del servicio</param>
        /// <returns></returns>
        public bool DetalleFactura(int idcomercio, string idTransaccion, string idCajero, int idSucrusal,
            DetalleFacturaLealModel factura, String bearer, out object obj)
        {
            // Sends the invoice as a single product line built from the invoice fields;
            // idTransaccion is received but not placed in the body.
            bool fueExitoso;
            try
            {
                // The payload has three parts: the transaction ids, the currency string and an
                // array of products.
                String payload = Json.Encode(new
                {
                    detalleTransaccion = new { 
                        idComercio = idcomercio,
                        idSucursal = idSucrusal,
                        idCajero = idCajero
                    },
                    moneda = "saas",
                    productos = new[] { new
                    {
                        // The invoice number fills both idProducto and nombre, and subTotal goes
                        // in as the unit price; fechaCierre is serialized in the format
                        // Json.Encode uses for its type.
                        idProducto = factura.noFactura,
                        fechaCreacion = factura.fechaCierre,
                        cantidad = 0,
                        precioUnitario = factura.subTotal,
                        nombre = factura.noFactura
                    }}
                });

                // The body is encoded before the request is created, so a null factura throws
                // NullReferenceException at the field reads and returns code 500 without
                // contacting the service.
                WebRequest requester = WebRequest.Create(this.detalleFactura);
                requester.Method = "POST";
                requester.ContentType = "application/json";

                requester.Headers.Add(
                    HttpRequestHeader.Authorization, 
                    "Bearer " + bearer);

                StreamWriter postData = new StreamWriter(requester.GetRequestStream());
                postData.Write(payload);
                postData.Close();
                WebResponse webResponse = requester.GetResponse();

                StreamReader postResponseReader = new StreamReader(webResponse.GetResponseStream());
                string responseData = postResponseReader.ReadToEnd();

                try
                {
                    obj = Json.Decode(responseData);
                    // Code 100 is success.
                    if (((dynamic)obj).code == 100)
                    {
                        fueExitoso = true;
                    }
                    else
                    {
                        fueExitoso = false;
                    }
                }
                catch (Exception exFactura)
                {
                    obj = new
                    {
                        code = 500,
                        message = exFactura.Message
                    };
                    fueExitoso = false;
                }

                postResponseReader.Close();
                webResponse.Close();
            }
            catch (Exception exReader)
            {
                // Request failures become code 500 with the message.
                obj = new
                {
                    code = 500,
                    message = exReader.Message
                };

                fueExitoso = false;
            }

            return fueExitoso;
        }


        #region Leal Coins

        /// <summary>
        /// Permite logearse en las apis del plus de leal coins.
        /// </summary>
        /// <param name="usuario">Contiene el email del usuario.</param>
        /// <param name="contrasena">Contiene la contraseña del usuario.</param>
        /// <param name="obj">Contendrá la validación del resultado.</param>
        /// <returns>
        /// true => Ejecuto la acción exitosamente.<br/>
        /// obj => Token o error dependiendo de la acción.<br/>
        /// 
        /// false => Ocurrio un error al momento de realizar la acción.<br/>
        /// obj => Error presentado.
        /// </returns>
        public bool LoginLealCoins(string usuario, string contrasena, out object obj)
        {
            // Logs in against the coins host, which is separate from the points API; its token is
            // the one the coins calls below expect as bearer.
            bool fueExitoso;

            try
            {
                // Same email and password field names as Login, sent to a different URL.
                object payload = new
                {
                    email = usuario,
                    password = contrasena
                };

                string jsonRequest = Json.Encode(payload);

                // No bearer header, since this call obtains the token.
                WebRequest requester = WebRequest.Create(this.loginLealCoins);
                requester.Method = "POST";
                requester.ContentType = "application/json";

                // The writer is closed before GetResponse so the body has been sent first.
                StreamWriter sr = new StreamWriter(requester.GetRequestStream());
                sr.Write(jsonRequest);
                sr.Close();

                WebResponse webResponse = requester.GetResponse();

                StreamReader postResponseReader = new StreamReader(webResponse.GetResponseStream());
                string responseData = postResponseReader.ReadToEnd();

                try
                {
                    obj = Json.Decode(responseData);
                    // The coins service uses the same rule: code 100 is success.
                    if (((dynamic)obj).code != 100)
                    {
                        fueExitoso = false;
                    }
                    else
                    {
                        fueExitoso = true;
                    }
                }
                catch (Exception exLogin)
                {
                    obj = new
                    {
                        code = 500,
                        message = exLogin.Message
                    };
                    fueExitoso = false;
                }

                postResponseReader.Close();
                webResponse.Close();
            }
            catch (Exception exReader)
            {
                // Request or HTTP failures become code 500.
                obj = new
                {
                    code = 500,
                    message = exReader.Message
                };
                fueExitoso = false;
            }

            return fueExitoso;
        }

        /// <summary>
        /// Permite buscar la información del usuario que vamos a redimir.
        /// </summary>
        /// <param name="cedula">Contiene la cédula del usuario relacionado a Leal Coins.</param>
        /// <param name="idComercio">Identificador del comercio al que desea que filtremos la consulta.</param>
        /// <param name="bearer">Token of authenticate.</param>
        /// <param name="obj">Contendrá la respuesta de la acción.</param>
        /// <returns>
        /// true => Ejecuto la acción exitosamente.<br/>
        /// objt => Información del usuario.<br/>
        /// 
        /// false => Ocurrio un error al momento de ejecutar la acción.<br/>
        /// obj => Error presentado.
        /// </returns>
        public bool BuscarUsuarioLealCoins(string cedula, string idComercio, string bearer, out object obj)
        {
            // Uses the points API user lookup URL, so the bearer must be valid for that host, and
            // the client is searched by cedula with the country fixed in the query.
            bool fueExitoso;

            try
            {
                // {0} is idComercio and {1} is cedula; idComercio is a string here and is inserted
                // as given.
                WebRequest req = WebRequest
                    .Create(String.Format(this.buscarUsuarioLealCoins, idComercio, cedula));
                req.Method = "GET";
                req.Headers.Add(
                    HttpRequestHeader.Authorization,
                    "Bearer " + bearer);

                WebResponse webResponse = req.GetResponse();

                StreamReader sr = new StreamReader(webResponse.GetResponseStream());
                string decodeResponse = sr.ReadToEnd();

                try
                {
                    obj = Json.Decode(decodeResponse);
                    // Code 100 is success; otherwise obj holds the service reply.
                    if (((dynamic)obj).code != 100)
                    {
                        fueExitoso = false;
                    }
                    else
                    {
                        fueExitoso = true;
                    }
                }
                catch (Exception ex)
                {
                    obj = new
                    {
                        code = 500,
                        message = ex.Message
                    };
                    fueExitoso = false;
                }

                sr.Close();
                webResponse.Close();
            }
            catch (Exception ex)
            {
                // Request failures become code 500.
                obj = new
                {
                    code = 500,
                    message = ex.Message
                };
                fueExitoso = false;
            }

            return fueExitoso;
        }

        /// <summary>
        /// Permite consultar en el plus de lealcoins si esta asociado a un UID.
        /// esto significa, si es una wallet o la cedula del cliente.
        /// </summary>
        /// <param name="uid">Contiene el codigo que arrojo el QR, el cual vamos a validar.</param>
        /// <param name="idComercio">Identificador del comercio.</param>
        /// <param name="bearer">Token of authenticate.</param>
        /// <param name="obj">Contiene la información que el servicio devuelva.</param>
        /// <returns>
        /// true => La buisqueda o acción se realizo de manera exitosa.<br/>
        /// obj => Información de la busqueda o información del cliente.<br/>
        /// 
        /// false => Ocurrio un error al momento de buscar la información o realizar la acción.<br/>
        /// obj => Error arrojado por el servidor.  
        /// </returns>
        public bool ConsultarUIDLealCoins(string uid, string idComercio, string bearer, out object obj)
        {
            // Formats the stored URL with {0} as uid and {1} as idComercio, then runs a GET with
            // the bearer token.
            bool fueExitoso;

            try
            {
                WebRequest req = WebRequest
                    .Create(String.Format(this.consultarUIDLealCoins, uid, idComercio));
                req.Method = "GET";

                req.Headers.Add(
                    HttpRequestHeader.Authorization,
                    "Bearer " + bearer);

                WebResponse webResponse = req.GetResponse();

                StreamReader sr = new StreamReader(webResponse.GetResponseStream());
                string decodeResponse = sr.ReadToEnd();

                try
                {
                    // Any decoded reply is judged by code 100, as in the other calls.
                    obj = Json.Decode(decodeResponse);
                    if (((dynamic)obj).code != 100)
                    {
                        fueExitoso = false;
                    }
                    else
                    {
                        fueExitoso = true;
                    }
                }
                catch (Exception ex)
                {
                    obj = new
                    {
                        code = 500,
                        message = ex.Message
                    };
                    fueExitoso = false;
                }

                sr.Close();
                webResponse.Close();
            }
            catch (Exception ex)
            {
                // Errors from creating or sending the request, such as an invalid URL, end here as
                // code 500.
                obj = new
                {
                    code = 500,
                    message = ex.Message
                };
                fueExitoso = false;
            }

            return fueExitoso;
        }

        /// <summary>
        /// Permite validar que el usuario tenga el saldo suficiente para realizar la acción.
        /// </summary>
        /// <param name="uid">Contiene el codigo que arrojo el QR, el cual vamos a validar.</param>
        /// <param name="idComercio">Identificador del comercio.</param>
        /// <param name="valor">Valor a redimir.</param>
        /// <param name="bearer">Token of authenticate.</param>
        /// <param name="obj">Contiene la información que el servicio devuelva.</param>
        /// <returns>
        /// true => La buisqueda o acción se realizo de manera exitosa.<br/>
        /// obj => Información de la busqueda o información del cliente.<br/>
        /// 
        /// false => Ocurrio un error al momento de buscar la información o realizar la acción.<br/>
        /// obj => Error arrojado por el servidor.  
        /// </returns>
        public bool ValidarSaldoLealCoins(string uid, int idComercio, double valor, string bearer, out object obj)
        {
            // Asks the coins service whether the uid has enough balance for valor at this
            // comercio; it does not charge anything.
            bool fueExitoso;

            try
            {
                // The coins endpoints use snake_case for comercio_id, unlike the camelCase fields
                // of the points API.
                object payload = new
                {
                    uid = uid,
                    valor = valor,
                    comercio_id = idComercio
                };

                string jsonRequest = Json.Encode(payload);

                WebRequest requester = WebRequest.Create(this.validarSaldoLealCoins);
                requester.Method = "POST";
                requester.ContentType = "application/json";
                // The coins token is sent in the same Bearer format as in the points API.
                requester.Headers.Add(
                    HttpRequestHeader.Authorization,
                    "Bearer " + bearer);
                StreamWriter postData = new StreamWriter(requester.GetRequestStream());
                postData.Write(jsonRequest);
                postData.Close();
                WebResponse webResponse = requester.GetResponse();

                StreamReader postResponseReader = new StreamReader(
                    webResponse.GetResponseStream());
                string responseData = postResponseReader.ReadToEnd();

                try
                {
                    obj = Json.Decode(responseData);
                    // Code 100 is success; an insufficient balance should show up as a different
                    // code, and obj then holds the service reply.
                    if (((dynamic)obj).code != 100)
                    {
                        fueExitoso = false;
                    }
                    else
                    {
                        fueExitoso = true;
                    }
                }
                catch (Exception exLogin)
                {
                    obj = new
                    {
                        code = 500,
                        message = exLogin.Message
                    };
                    fueExitoso = false;
                }

                postResponseReader.Close();
                webResponse.Close();
            }
            catch (Exception exReader)
            {
                // Request failures become code 500.
                obj = new
                {
                    code = 500,
                    message = exReader.Message
                };
                fueExitoso = false;
            }

            return fueExitoso;
        }

        /// <summary>
        /// Permite generar un código el cual será escaneado o marcado en el plus. Esto significa que
        /// generara un código para pagar.
        /// </summary>
        /// <param name="uid">Contiene el codigo que arrojo el QR, el cual vamos a validar.</param>
        /// <param name="valor">Valor a redimir.</param>
        /// <param name="idComercio">Identificador del comercio.</param>
        /// <param name="idSucursal">Identificador de la sucursal.</param>
        /// <param name="bearer">Token of authenticate.</param>
        /// <param name="obj">Contiene la información que el servicio devuelva.</param>
        /// <returns>
        /// true => La buisqueda o acción se realizo de manera exitosa.<br/>
        /// obj => Información de la busqueda o información del cliente.<br/>
        /// 
        /// false => Ocurrio un error al momento de buscar la información o realizar la acción.<br/>
        /// obj => Error arrojado por el servidor.  
        /// </returns>
        public bool GenerarCodigoLealCoins(string uid, double valor, int idComercio, string idSucursal, string tipo, string bearer, out object obj)
        {
            // Requests a payment code for the uid and amount that the client then scans or types;
            // the tipo argument is not used and the body always sends "factura".
            bool fueExitoso;

            try
            {
                // sucursal_id is a string here while comercio_id is an int, and both are
                // serialized with those JSON types.
                object payload = new
                {
                    uid = uid,
                    valor = valor,
                    comercio_id = idComercio,
                    sucursal_id = idSucursal,
                    tipo = "factura"
                };

                string jsonRequest = Json.Encode(payload);

                WebRequest requester = WebRequest.Create(this.generarCodigoLealCoins);
                requester.Method = "POST";
                requester.ContentType = "application/json";

                requester.Headers.Add(
                    HttpRequestHeader.Authorization,
                    "Bearer " + bearer);

                StreamWriter postData = new StreamWriter(requester.GetRequestStream());
                postData.Write(jsonRequest);
                postData.Close();
                WebResponse webResponse = requester.GetResponse();

                StreamReader postResponseReader = new StreamReader(
                    webResponse.GetResponseStream());
                string responseData = postResponseReader.ReadToEnd();

                try
                {
                    obj = Json.Decode(responseData);
                    // Code 100 means the code was generated and obj contains it in the service's
                    // reply.
                    if (((dynamic)obj).code != 100)
                    {
                        fueExitoso = false;
                    }
                    else
                    {
                        fueExitoso = true;
                    }
                }
                catch (Exception exLogin)
                {
                    obj = new
                    {
                        code = 500,
                        message = exLogin.Message
                    };
                    fueExitoso = false;
                }

                postResponseReader.Close();
                webResponse.Close();
            }
            catch (Exception exReader)
            {
                // Request failures become code 500.
                obj = new
                {
                    code = 500,
                    message = exReader.Message
                };
                fueExitoso = false;
            }

            return fueExitoso;
        }

        /// <summary>
        /// Permite generar la factura de pago con leal coins(redimir).
        /// </summary>
        /// <param name="uid">Contiene el codigo que arrojo el QR, el cual vamos a validar.</param>
        /// <param name="idComercio">Identificador del comercio.</param>
        /// <param name="idSucursal">Identificador de la sucursal.</param>
        /// <param name="valor">Valor a redimir.</param>
        /// <param name="token">Token escaneado o digitado por el cajero.</param>
        /// <param name="bearer">Token of authenticate.</param>
        /// <param name="obj">Contiene la información que el servicio devuelva.</param>
        /// <returns>
        /// true => La buisqueda o acción se realizo de manera exitosa.<br/>
        /// obj => Información de la busqueda o información del cliente.<br/>
        /// 
        /// false => Ocurrio un error al momento de buscar la información o realizar la acción.<br/>
        /// obj => Error arrojado por el servidor.  
        /// </returns>
        public bool PagarFacturaLealCoins(string uid, double valor, string idComercio, string idSucursal, string token, bool necesitaOTP, string bearer, out object obj)
        {
            // Charges valor to the uid using the token the cashier scanned or typed; idComercio
            // and idSucursal are both strings, so comercio_id is sent as a JSON string in this
            // call.
            bool fueExitoso;

            try
            {
                // necesita_otp is always sent as true, whatever value is passed in necesitaOTP.
                object payload = new
                {
                    uid = uid,
                    valor = valor,
                    comercio_id = idComercio,
                    sucursal_id = idSucursal,
                    token = token,
                    necesita_otp = true
                };

                // Example body:
                // {"uid":"u1","valor":15000,"comercio_id":"25","sucursal_id":"3","token":"ABC","necesita_otp":true}.
                string jsonRequest = Json.Encode(payload);

                WebRequest requester = WebRequest.Create(this.pagarFacturaLealCoins);
                requester.Method = "POST";
                requester.ContentType = "application/json";

                requester.Headers.Add(
                    HttpRequestHeader.Authorization,
                    "Bearer " + bearer);

                StreamWriter postData = new StreamWriter(requester.GetRequestStream());
                postData.Write(jsonRequest);
                postData.Close();
                WebResponse webResponse = requester.GetResponse();

                StreamReader postResponseReader = new StreamReader(
                    webResponse.GetResponseStream());
                string responseData = postResponseReader.ReadToEnd();

                try
                {
                    obj = Json.Decode(responseData);
                    // Code 100 means the payment was applied; any other code returns false with
                    // the reply in obj.
                    if (((dynamic)obj).code != 100)
                    {
                        fueExitoso = false;
                    }
                    else
                    {
                        fueExitoso = true;
                    }
                }
                catch (Exception exLogin)
                {
                    // A decode failure does not show whether the payment went through on the
                    // service side.
                    obj = new
                    {
                        code = 500,
                        message = exLogin.Message
                    };
                    fueExitoso = false;
                }

                postResponseReader.Close();
                webResponse.Close();
            }
            catch (Exception exReader)
            {
                // A timeout or dropped connection here leaves the payment outcome unknown to the
                // caller.
                obj = new
                {
                    code = 500,
                    message = exReader.Message
                };
                fueExitoso = false;
            }

            return fueExitoso;
        }

        /// <summary>
        /// Permite asignar los leal coins al cliente.
        /// </summary>
        /// <param name="uid">Contiene el codigo que arrojo el QR, el cual vamos a validar.</param>
        /// <param name="valor">Valor a redimir.</param>
        /// <param name="idComercio">Identificador del comercio.</param>
        /// <param name="idSucursal">Identificador de la sucursal.</param>
        /// <param name="uid_cms">Identificador del cliente.</param>
        /// <param name="bearer">Token of authenticate.</param>
        /// <param name="obj">Contiene la información que el servicio devuelva.</param>
        /// <returns>
        /// true => La buisqueda o acción se realizo de manera exitosa.<br/>
        /// obj => Información de la busqueda o información del cliente.<br/>
        /// 
        /// false => Ocurrio un error al momento de buscar la información o realizar la acción.<br/>
        /// obj => Error arrojado por el servidor.  
        /// </returns>
        [Obsolete("Fabrikam no es emisor de leal coins por lo que no deberia de poder acumular leal coins")]
        public bool AcumularLealCoins(string uid, double valor, int idComercio,
            string idSucursal, string uid_cms, string bearer, string numero_factura, out object obj)
        {
            // Marked Obsolete, so each call site gets a compiler warning.
            bool fueExitoso;

            try
            {
                object payload = new
                {
                    uid = uid,
                    valor = valor,
                    comercio_id = idComercio,
                    sucursal_id = idSucursal,
                    usuario_cms = uid_cms,
                    factura = numero_factura, 
                    acumularPuntos = true
                };

                string jsonRequest = Json.Encode(payload);

                WebRequest requester = WebRequest.Create(this.acumularLealCoins);
                requester.Method = "POST";
                requester.ContentType = "application/json";

                requester.Headers.Add(
                    HttpRequestHeader.Authorization,
                    "Bearer " + bearer);

                StreamWriter postData = new StreamWriter(requester.GetRequestStream());
                postData.Write(jsonRequest);
                postData.Close();
                WebResponse webResponse = requester.GetResponse();

                StreamReader postResponseReader = new StreamReader(
                    webResponse.GetResponseStream());
                string responseData = postResponseReader.ReadToEnd();

                try
                {
                    obj = Json.Decode(responseData);
                    if (((dynamic)obj).code != 100)
                    {
                        fueExitoso = false;
                    }
                    else
                    {
                        fueExitoso = true;
                    }
                }
                catch (Exception exLogin)
                {
                    obj = new
                    {
                        code = 500,
                        message = exLogin.Message
                    };
                    fueExitoso = false;
                }

                postResponseReader.Close();
                webResponse.Close();
            }
            catch (Exception exReader)
            {
                obj = new
                {
                    code = 500,
                    message = exReader.Message
                };
                fueExitoso = false;
            }

            return fueExitoso;
        }

        #endregion
    }
}
