using System.Data;

namespace IOTData
{
    /// <summary>
    /// Productos de combustible y sus codigos en sistemas externos (tablas de 01_estacion.sql).
    /// </summary>
    public class ProductoDA
    {
        /// <summary>Codigo en el sistema externo del producto del grado (grado -> tanque -> producto).</summary>
        public DataTable traerProductoTipoSistema(int pIdGrado, string pIdTipoSistema)
        {
            string sql = "SELECT c.CodigoProductoSistema FROM Grado g JOIN Tanque t ON t.IdTanque = g.IdTanque "
                + "JOIN CodigoProductoSistema c ON c.IdProducto = t.IdProducto AND c.IdTipoSistema = @idTipoSistema "
                + "WHERE g.IdGrado = @idGrado";
            return Conexion.TraerTabla(sql, "@idGrado", pIdGrado, "@idTipoSistema", pIdTipoSistema);
        }
    }
}
