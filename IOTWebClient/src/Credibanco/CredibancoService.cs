/*
 * Thin wrapper over the TEFCloud service client for token, purchase, cancellation, response and
 * delete calls. Each method creates a fresh TEFCloud instance, passes its arguments on unchanged
 * and returns the string the service answers. No state is kept between calls, and no exceptions
 * are caught here, so client errors reach the caller. Apart from solicitarToken, every method
 * takes a token together with codigoUnico and idTransaccion.
 */
using IOTWebClient.ServiceTEFCloud;

namespace IOTWebClient.Credibanco
{
    public class CredibancoService
    {

        /// <summary>
        /// Returns whatever the service gives back as the token string, which the other calls
        /// accept in their token parameter.
        /// </summary>
        public string solicitarToken(string codigoUnico, string usuario, string pass)
        {
            TEFCloud TEFCloudClient = new TEFCloud();
            return TEFCloudClient.Token(codigoUnico, usuario, pass);
        }

        /// <summary>
        /// The sobreescribir text is forwarded as is, and its meaning is left to the service.
        /// </summary>
        public string datosCompra(string codigoUnico, string idTransaccion, string data, string token, string sobreescribir)
        {
            TEFCloud TEFCloudClient = new TEFCloud();
            return TEFCloudClient.DatosCompra(codigoUnico, idTransaccion, data, token, sobreescribir);
        }

        /// <summary>
        /// pNumFactura is passed as the last argument of the cancellation request.
        /// </summary>
        public string datosAnulacion(string codigoUnico, string idTransaccion, string data, string token, string pNumFactura)
        {
            TEFCloud TEFCloudClient = new TEFCloud();
            return TEFCloudClient.DatosAnulacion(codigoUnico, idTransaccion, data, token, pNumFactura);
        }

        /// <summary>
        /// Asks the service for the result stored under idTransaccion, and the answer string is
        /// returned without any parsing.
        /// </summary>
        public string respuesta(string codigoUnico, string idTransaccion, string token)
        {
            TEFCloud TEFCloudClient = new TEFCloud();
            return TEFCloudClient.Respuesta(codigoUnico, idTransaccion, token);
        }

        /// <summary>
        /// Deletes the transaction on the service side. Like every method here, it uses a new
        /// client instance that is not reused.
        /// </summary>
        public string borrarTransaccion(string codigoUnico, string idTransaccion, string token)
        {
            TEFCloud TEFCloudClient = new TEFCloud();
            return TEFCloudClient.BorrarTransaccion(codigoUnico, idTransaccion, token);
        }
    }
}
