namespace IOTData
{
    /// <summary>
    /// Niveles de precio (tabla NivelPrecio).
    /// </summary>
    public class NivelPrecioDA
    {
        /// <summary>Agrega el nivel siguiente al mayor existente.</summary>
        public int AgregarNivelPrecio()
        {
            return Conexion.Ejecutar("INSERT INTO NivelPrecio (NivelPrecio) SELECT IFNULL(MAX(NivelPrecio), 0) + 1 FROM NivelPrecio");
        }
    }
}
