using System.Data;

namespace IOTData
{
    /// <summary>
    /// Isleros (vendedores) de la estacion (tabla Islero).
    /// </summary>
    public class IsleroDA
    {
        public DataTable traerIslero(int pIdIslero)
        {
            string sql = "SELECT IdIslero, IdEstacion, Cedula, Nombres, Apellidos, Clave FROM Islero WHERE IdIslero = @idIslero";
            return Conexion.TraerTabla(sql, "@idIslero", pIdIslero);
        }
    }
}
