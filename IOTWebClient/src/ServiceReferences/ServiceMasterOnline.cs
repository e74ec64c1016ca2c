// Proxy cliente del servicio WCF de Master Online (lo que guardaria el codigo generado por la
// referencia de servicio "ServiceMasterOnline"), escrito a partir de sus llamadores en
// MasterOnline/MasterOnlineService.cs. Todas las operaciones reciben y devuelven texto JSON.
// El constructor sin parametros toma el endpoint de <system.serviceModel><client> cuyo contrato
// es "ServiceMasterOnline.IServiceMasterOnline" (basicHttpBinding, SOAP 1.1, espacio de nombres
// http://tempuri.org/, accion http://tempuri.org/IServiceMasterOnline/<Operacion>).
using System.ServiceModel;

namespace IOTWebClient.ServiceMasterOnline
{
    [ServiceContract(Namespace = "http://tempuri.org/", ConfigurationName = "ServiceMasterOnline.IServiceMasterOnline")]
    public interface IServiceMasterOnline
    {
        [OperationContract]
        string AutorizacionSuministroMO(string trama);

        [OperationContract]
        string RegistrarVentasGasMO(string venta, string credenciales);

        [OperationContract]
        string InsertarCambioPrecioMO(string precio, string credenciales);

        [OperationContract]
        string LiberarAutorizacionesMO(string trama);
    }

    public class ServiceMasterOnlineClient : ClientBase<IServiceMasterOnline>, IServiceMasterOnline
    {
        public ServiceMasterOnlineClient()
        {
        }

        public ServiceMasterOnlineClient(string endpointConfigurationName) : base(endpointConfigurationName)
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

        public string InsertarCambioPrecioMO(string precio, string credenciales)
        {
            return Channel.InsertarCambioPrecioMO(precio, credenciales);
        }

        public string LiberarAutorizacionesMO(string trama)
        {
            return Channel.LiberarAutorizacionesMO(trama);
        }
    }
}
