/*
 * Looks up fleet vehicles by owner and plate rather than by their own id, and attaches identifiers
 * to them. Reads join Identificador to Vehiculo and TipoIdentificador; the insert copies the
 * vehicle id and owner from the matching Vehiculo row, so it writes nothing when no vehicle
 * matches.
 */
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Identificadores de los vehiculos de flota (Identificador, TipoIdentificador). El vehiculo se
    /// busca por propietario y placa; IdentificadorWeb es lo que el credito local (CreditoDA) busca.
    /// </summary>
    public class IdentificadorDA
    {
        public DataTable TraerTiposIdentificador()
        {
            return Conexion.TraerTabla("SELECT IdTipoIdentificador, Nombre FROM TipoIdentificador WHERE Activo = 1 ORDER BY Nombre");
        }

        /// <summary>Identificadores activos del vehiculo.</summary>
        public DataTable TraerIdentificadoresVehiculo(int pIdPropietarioEDS, string pPlaca)
        {
            // Inner joins leave out any identifier whose vehicle or type row is missing, and
            // i.Activo = 1 drops inactive identifiers.
            return Conexion.TraerTabla(
                "SELECT i.IdIdentificador, i.IdPropietarioEDS, v.Placa, i.IdTipoIdentificador, t.Nombre AS NombreIdentificador, i.IdentificadorWeb, i.Activo "
                + "FROM Identificador i JOIN Vehiculo v ON v.IdVehiculo = i.IdVehiculo JOIN TipoIdentificador t ON t.IdTipoIdentificador = i.IdTipoIdentificador "
                + "WHERE v.IdPropietarioEDS = @idPropietario AND v.Placa = @placa AND i.Activo = 1 ORDER BY i.IdIdentificador",
                "@idPropietario", pIdPropietarioEDS, "@placa", pPlaca);
        }

        /// <summary>Filas insertadas (0 si el propietario no tiene un vehiculo con esa placa).</summary>
        public int InsertarIdentificador(int pIdPropietarioEDS, string pPlaca, string pIdTipoIdentificador, string pIdentificadorWeb, bool pActivo)
        {
            // INSERT ... SELECT writes one row per Vehiculo matching owner and plate, so the
            // result is the number of such vehicles; type, identifier and flag come from the
            // parameters.
            return Conexion.Ejecutar(
                "INSERT INTO Identificador (IdVehiculo, IdPropietarioEDS, IdTipoIdentificador, IdentificadorWeb, Activo) "
                + "SELECT IdVehiculo, IdPropietarioEDS, @tipo, @identificador, @activo FROM Vehiculo WHERE IdPropietarioEDS = @idPropietario AND Placa = @placa",
                "@idPropietario", pIdPropietarioEDS, "@placa", pPlaca, "@tipo", pIdTipoIdentificador, "@identificador", pIdentificadorWeb, "@activo", pActivo);
        }

        public int ActualizarIdentificador(int pIdIdentificador, string pIdentificadorWeb, bool pActivo)
        {
            // Matches by IdIdentificador alone, without owner or plate; returns 0 when the id is
            // unknown.
            return Conexion.Ejecutar("UPDATE Identificador SET IdentificadorWeb = @identificador, Activo = @activo WHERE IdIdentificador = @id",
                "@id", pIdIdentificador, "@identificador", pIdentificadorWeb, "@activo", pActivo);
        }
    }
}
