using System.Data;

namespace IOTData
{
    /// <summary>
    /// Encabezado y pie de pagina de los recibos de la estacion (Estacion.EncabezadoRecibo /
    /// PieDePaginaRecibo, los que EstacionDA.traerEstacion entrega a las terminales).
    /// </summary>
    public class ParametrosReciboDA
    {
        public DataTable TraerParametrosRecibo(int pIdEstacion)
        {
            string sql = "SELECT COALESCE(EncabezadoRecibo, '') AS Encabezado, COALESCE(PieDePaginaRecibo, '') AS PieDePagina FROM Estacion WHERE IdEstacion = @idEstacion";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        /// <summary>Guarda los textos solo si la estacion aun no tiene ninguno; filas afectadas.</summary>
        public int InsertarParametrosRecibo(int pIdEstacion, string pEncabezado, string pPieDePagina)
        {
            string sql = "UPDATE Estacion SET EncabezadoRecibo = @encabezado, PieDePaginaRecibo = @pie WHERE IdEstacion = @idEstacion "
                + "AND COALESCE(EncabezadoRecibo, '') = '' AND COALESCE(PieDePaginaRecibo, '') = ''";
            return Conexion.Ejecutar(sql, "@idEstacion", pIdEstacion, "@encabezado", pEncabezado, "@pie", pPieDePagina);
        }

        public int ActualizarParametrosRecibo(int pIdEstacion, string pEncabezado, string pPieDePagina)
        {
            string sql = "UPDATE Estacion SET EncabezadoRecibo = @encabezado, PieDePaginaRecibo = @pie WHERE IdEstacion = @idEstacion";
            return Conexion.Ejecutar(sql, "@idEstacion", pIdEstacion, "@encabezado", pEncabezado, "@pie", pPieDePagina);
        }
    }
}
