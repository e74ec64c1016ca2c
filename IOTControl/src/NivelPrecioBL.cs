using IOTData;

namespace IOTControl
{
    /// <summary>
    /// Niveles de precio.
    /// </summary>
    public class NivelPrecioBL
    {
        /// <summary>Agrega el nivel siguiente al mayor existente.</summary>
        public void AgregarNivelPrecio()
        {
            new NivelPrecioDA().AgregarNivelPrecio();
        }
    }
}
