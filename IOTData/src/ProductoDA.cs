/*
 * Read-only lookups of fuel products, price levels and product families. It also finds the
 * external-system code for the product a grade dispenses, going from the grade to its tank and
 * then to the tank's product.
 */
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
            // Every join is an inner join, so the table comes back empty for an unknown grade, a
            // grade with no tank, or a product with no code for that system type.
            string sql = "SELECT c.CodigoProductoSistema FROM Grado g JOIN Tanque t ON t.IdTanque = g.IdTanque "
                + "JOIN CodigoProductoSistema c ON c.IdProducto = t.IdProducto AND c.IdTipoSistema = @idTipoSistema "
                + "WHERE g.IdGrado = @idGrado";
            return Conexion.TraerTabla(sql, "@idGrado", pIdGrado, "@idTipoSistema", pIdTipoSistema);
        }

        /// <summary>Productos de los tanques de la estacion.</summary>
        public DataTable TraerProductosEDS(int pIdEstacion)
        {
            // DISTINCT is needed because several tanks of one station can hold the same product.
            string sql = "SELECT DISTINCT p.IdProducto, p.NombreProducto FROM Tanque t JOIN Producto p ON p.IdProducto = t.IdProducto "
                + "WHERE t.IdEstacion = @idEstacion ORDER BY p.NombreProducto";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        public DataTable traerProductos()
        {
            // Returns only products flagged Activo = 1, sorted by name.
            return Conexion.TraerTabla("SELECT IdProducto, NombreProducto, IdFamiliaProducto FROM Producto WHERE Activo = 1 ORDER BY NombreProducto");
        }

        public DataTable traerNivelesPrecio()
        {
            // Levels are sorted by their name text, not by id.
            return Conexion.TraerTabla("SELECT IdNivelPrecio, NivelPrecio FROM NivelPrecio ORDER BY NivelPrecio");
        }

        public DataTable traerFamiliasProducto()
        {
            return Conexion.TraerTabla("SELECT IdFamiliaProducto, FamiliaProducto FROM FamiliaProducto ORDER BY FamiliaProducto");
        }
    }
}
