/*
 * Reads and writes the fleet clients of a station owner. Lists come either through a station,
 * joined to Estacion to find its owner, or directly by owner id. Inserts and updates share
 * Duplicado, which blocks a repeated name or NIT within the same owner. In that case they return
 * -1 or -2 without writing.
 */
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Clientes de flota (tabla ClienteEDS); un cliente es del propietario de la EDS.
    /// </summary>
    public class ClienteEDSDA
    {
        /// <summary>
        /// A NULL IdDescuentoClienteEDS comes back as 0. ActualizarClienteEDS stores 0 back as
        /// NULL, so the value round-trips.
        /// </summary>
        private const string Columnas = "SELECT c.IdClienteEDS, c.Nombre, c.IdPropietarioEDS, IFNULL(c.IdDescuentoClienteEDS, 0) AS IdDescuentoClienteEDS, "
            + "c.NIT, c.Direccion, c.Telefono, c.Contacto, c.Email, c.Activo ";

        /// <summary>Clientes del propietario de la estacion.</summary>
        public DataTable TraerClientesEDS(int pIdEstacion)
        {
            // The join to Estacion maps the station to its owner. A station id that does not exist
            // gives an empty table.
            string sql = Columnas + "FROM ClienteEDS c JOIN Estacion e ON e.IdPropietarioEDS = c.IdPropietarioEDS "
                + "WHERE e.IdEstacion = @idEstacion ORDER BY c.Nombre";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        /// <summary>Clientes del propietario, compartidos por todas sus estaciones.</summary>
        public DataTable TraerClientesCompartidos(int pIdPropietarioEDS)
        {
            // Reads by owner directly, with no join to Estacion, so an owner with no station still
            // lists its clients.
            string sql = Columnas + "FROM ClienteEDS c WHERE c.IdPropietarioEDS = @idPropietarioEDS ORDER BY c.Nombre";
            return Conexion.TraerTabla(sql, "@idPropietarioEDS", pIdPropietarioEDS);
        }

        public DataTable TraerClienteEDS(int pIdClienteEDS)
        {
            return Conexion.TraerTabla(Columnas + "FROM ClienteEDS c WHERE c.IdClienteEDS = @id", "@id", pIdClienteEDS);
        }

        /// <summary>
        /// Id del cliente nuevo; -1 si el propietario ya tiene un cliente con ese nombre, -2 con ese NIT.
        /// Guarda el usuario y la estacion que lo crearon.
        /// </summary>
        public int InsertarClienteEDS(int pIdPropietarioEDS, string pNombre, string pNIT, string pDireccion, string pTelefono, string pContacto,
            string pEmail, bool pActivo, int pIdUsuario, int pIdEstacion)
        {
            // 0 is passed as the id to leave out, so the new client is compared with the owner's
            // existing clients.
            int vlDuplicado = Duplicado(0, pIdPropietarioEDS, pNombre, pNIT);
            if (vlDuplicado < 0)
                return vlDuplicado;
            // The id is read with LAST_INSERT_ID() in the same batch. IdUsuarioCreacion and
            // IdEstacionCreacion are set only here, and the update never changes them.
            return System.Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO ClienteEDS (IdPropietarioEDS, Nombre, NIT, Direccion, Telefono, Contacto, Email, Activo, IdUsuarioCreacion, IdEstacionCreacion) "
                + "VALUES (@idPropietario, @nombre, @nit, @direccion, @telefono, @contacto, @email, @activo, @idUsuario, @idEstacion); SELECT LAST_INSERT_ID();",
                "@idPropietario", pIdPropietarioEDS, "@nombre", pNombre, "@nit", pNIT, "@direccion", pDireccion, "@telefono", pTelefono,
                "@contacto", pContacto, "@email", pEmail, "@activo", pActivo, "@idUsuario", pIdUsuario, "@idEstacion", pIdEstacion));
        }

        /// <summary>Filas del cliente (1), 0 si no existe, -1 / -2 nombre / NIT de otro cliente del propietario.</summary>
        public int ActualizarClienteEDS(int pIdClienteEDS, int pIdPropietarioEDS, string pNombre, string pNIT, string pDireccion, string pTelefono,
            string pContacto, string pEmail, int pIdDescuentoClienteEDS, bool pActivo)
        {
            // Excludes the client itself, so saving its current name or NIT is not reported as a
            // duplicate.
            int vlDuplicado = Duplicado(pIdClienteEDS, pIdPropietarioEDS, pNombre, pNIT);
            if (vlDuplicado < 0)
                return vlDuplicado;
            // IdPropietarioEDS is used only in the duplicate check and is not written. A discount
            // id of 0 or less clears the discount to NULL.
            return Conexion.Ejecutar(
                "UPDATE ClienteEDS SET Nombre = @nombre, NIT = @nit, Direccion = @direccion, Telefono = @telefono, Contacto = @contacto, Email = @email, "
                + "IdDescuentoClienteEDS = IF(@idDescuento > 0, @idDescuento, NULL), Activo = @activo WHERE IdClienteEDS = @id",
                "@id", pIdClienteEDS, "@nombre", pNombre, "@nit", pNIT, "@direccion", pDireccion, "@telefono", pTelefono,
                "@contacto", pContacto, "@email", pEmail, "@idDescuento", pIdDescuentoClienteEDS, "@activo", pActivo);
        }

        /// <summary>
        /// The name is tested first, so when both name and NIT are already used, -1 comes back. A
        /// NULL NIT never compares equal, so it cannot produce -2.
        /// </summary>
        private int Duplicado(int pIdClienteEDS, int pIdPropietarioEDS, string pNombre, string pNIT)
        {
            return System.Convert.ToInt32(Conexion.Escalar(
                "SELECT CASE WHEN EXISTS (SELECT 1 FROM ClienteEDS WHERE IdPropietarioEDS = @idPropietario AND Nombre = @nombre AND IdClienteEDS <> @id) THEN -1 "
                + "WHEN EXISTS (SELECT 1 FROM ClienteEDS WHERE IdPropietarioEDS = @idPropietario AND NIT = @nit AND IdClienteEDS <> @id) THEN -2 ELSE 0 END",
                "@id", pIdClienteEDS, "@idPropietario", pIdPropietarioEDS, "@nombre", pNombre, "@nit", pNIT));
        }
    }
}
