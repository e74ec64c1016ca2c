// Proxy cliente del servicio WCF de Autogas (lo que guardaria el codigo generado por la
// referencia de servicio "ServiceAutogas"), escrito a partir de sus llamadores en
// Autogas/AutogasOnlineService.cs. Todas las operaciones reciben y devuelven texto JSON.
// El constructor sin parametros toma el endpoint de <system.serviceModel><client> cuyo contrato
// es "ServiceAutogas.IServiceSky" (basicHttpBinding, SOAP 1.1, espacio de nombres
// http://tempuri.org/, accion http://tempuri.org/IServiceSky/<Operacion>).
using System.ServiceModel;

namespace IOTWebClient.ServiceAutogas
{
    [ServiceContract(Namespace = "http://tempuri.org/", ConfigurationName = "ServiceAutogas.IServiceSky")]
    public interface IServiceSky
    {
        [OperationContract]
        string AutorizacionSuministroMO(string trama);

        [OperationContract]
        string RegistrarVentasGasMO(string venta, string credenciales);

        [OperationContract]
        string LiberarAutorizacionesMO(string trama);

        [OperationContract]
        string RegistrarVentasEfectivoMO(string venta, string credenciales);
    }

    public class ServiceSkyClient : ClientBase<IServiceSky>, IServiceSky
    {
        public ServiceSkyClient()
        {
        }

        public ServiceSkyClient(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        public string AutorizacionSuministroMO(string trama)
        {
            return Channel.AutorizacionSuministroMO(trama);
        }

        public string RegistrarVentasGasMO(string venta, string credenciales)
        {
            return Channel.RegistrarVentasGasMO(venta, credenciales);
        }

        public string LiberarAutorizacionesMO(string trama)
        {
            return Channel.LiberarAutorizacionesMO(trama);
        }

        public string RegistrarVentasEfectivoMO(string venta, string credenciales)
        {
            return Channel.RegistrarVentasEfectivoMO(venta, credenciales);
        }
    }
}
