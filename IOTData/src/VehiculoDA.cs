/*
 * Reads and writes fleet vehicles, looked up by owner plus plate, and builds an export of an
 * account's vehicles with their identifiers, limits and current consumption. Columnas is the
 * shared select for the single-table reads. InsertarVehiculo reuses TraerVehiculo as its duplicate
 * check before writing. A discount id of 0 is written as NULL and read back as 0.
 */
using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Vehiculos de flota (Vehiculo, TipoVehiculo). Un vehiculo es unico por propietario y placa.
    /// </summary>
    public class VehiculoDA
    {
        private const string Columnas = "SELECT v.IdVehiculo, v.Placa, v.IdPropietarioEDS, v.IdClienteEDS, v.IdCuentaClienteEDS AS IdCuentaCliente, "
            + "IFNULL(v.IdDescuentoClienteEDS, 0) AS IdDescuentoClienteEDS, v.IdPropietario, v.IdTipoVehiculo, v.Activo FROM Vehiculo v ";

        public DataTable TraerVehiculo(int pIdPropietarioEDS, string pPlaca)
        {
            // Matches the plate exactly; InsertarVehiculo treats any returned row as a duplicate.
            return Conexion.TraerTabla(Columnas + "WHERE v.IdPropietarioEDS = @idPropietario AND v.Placa = @placa", "@idPropietario", pIdPropietarioEDS, "@placa", pPlaca);
        }

        public DataTable TraerVehiculosPorCuenta(int pIdCuentaClienteEDS)
        {
            // Selects vehicles by account only, ordered by plate.
            return Conexion.TraerTabla(Columnas + "WHERE v.IdCuentaClienteEDS = @idCuenta ORDER BY v.Placa", "@idCuenta", pIdCuentaClienteEDS);
        }

        public DataTable TraerVehiculosPorClienteEDS(int pIdClienteEDS)
        {
            return Conexion.TraerTabla(Columnas + "WHERE v.IdClienteEDS = @idCliente ORDER BY v.Placa", "@idCliente", pIdClienteEDS);
        }

        /// <summary>Vehiculos del propietario cuya placa contiene pPlaca; pIdClienteEDS 0 = de todos los clientes.</summary>
        public DataTable TraerVehiculosPorPlaca(int pIdPropietarioEDS, int pIdClienteEDS, string pPlaca)
        {
            // @idCliente = 0 makes the client condition true for every row, so 0 searches all
            // clients. CONCAT wraps the text in % signs, so "AB" matches any plate containing AB,
            // and an empty text matches every non-null plate.
            return Conexion.TraerTabla(Columnas + "WHERE v.IdPropietarioEDS = @idPropietario AND (@idCliente = 0 OR v.IdClienteEDS = @idCliente) "
                + "AND v.Placa LIKE CONCAT('%', @placa, '%') ORDER BY v.Placa",
                "@idPropietario", pIdPropietarioEDS, "@idCliente", pIdClienteEDS, "@placa", pPlaca);
        }

        public DataTable TraerTiposVehiculo()
        {
            return Conexion.TraerTabla("SELECT IdTipoVehiculo, TipoVehiculo FROM TipoVehiculo ORDER BY TipoVehiculo");
        }

        /// <summary>Id del vehiculo nuevo; -1 si el propietario ya tiene un vehiculo con esa placa.</summary>
        public int InsertarVehiculo(int pIdPropietarioEDS, string pPlaca, int pIdClienteEDS, int pIdCuentaClienteEDS, int pIdDescuentoClienteEDS,
            int pIdPropietario, string pIdTipoVehiculo, bool pActivo)
        {
            // Any row for this owner and plate makes the method return -1 without writing.
            if (TraerVehiculo(pIdPropietarioEDS, pPlaca).Rows.Count > 0)
                return -1;
            // NULLIF stores a 0 discount as NULL, and the new id is read with LAST_INSERT_ID() in
            // the same batch.
            return Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO Vehiculo (IdPropietarioEDS, Placa, IdClienteEDS, IdCuentaClienteEDS, IdDescuentoClienteEDS, IdPropietario, IdTipoVehiculo, Activo) "
                + "VALUES (@idPropietarioEDS, @placa, @idCliente, @idCuenta, NULLIF(@idDescuento, 0), @idPropietario, @tipo, @activo); SELECT LAST_INSERT_ID();",
                "@idPropietarioEDS", pIdPropietarioEDS, "@placa", pPlaca, "@idCliente", pIdClienteEDS, "@idCuenta", pIdCuentaClienteEDS,
                "@idDescuento", pIdDescuentoClienteEDS, "@idPropietario", pIdPropietario, "@tipo", pIdTipoVehiculo, "@activo", pActivo));
        }

        /// <summary>Actualiza el vehiculo del propietario con esa placa; filas encontradas (0 = no existe).</summary>
        public int ActualizarVehiculo(int pIdPropietarioEDS, string pPlaca, int pIdClienteEDS, int pIdCuentaClienteEDS, int pIdDescuentoClienteEDS,
            int pIdPropietario, string pIdTipoVehiculo, bool pActivo)
        {
            // Owner and plate select the row and are not changed, so a plate cannot be renamed
            // through this method.
            return Conexion.Ejecutar(
                "UPDATE Vehiculo SET IdClienteEDS = @idCliente, IdCuentaClienteEDS = @idCuenta, IdDescuentoClienteEDS = NULLIF(@idDescuento, 0), "
                + "IdPropietario = @idPropietario, IdTipoVehiculo = @tipo, Activo = @activo WHERE IdPropietarioEDS = @idPropietarioEDS AND Placa = @placa",
                "@idPropietarioEDS", pIdPropietarioEDS, "@placa", pPlaca, "@idCliente", pIdClienteEDS, "@idCuenta", pIdCuentaClienteEDS,
                "@idDescuento", pIdDescuentoClienteEDS, "@idPropietario", pIdPropietario, "@tipo", pIdTipoVehiculo, "@activo", pActivo);
        }

        /// <summary>
        /// Una fila por identificador activo de cada vehiculo de la cuenta (o una sin identificador),
        /// con sus limites, los consumos a credito del dia, semana (desde el lunes) y mes (dinero o
        /// volumen segun PorVolumen), y los dias (1 domingo ... 7 sabado) y familias permitidos
        /// separados por comas.
        /// </summary>
        public DataTable TraerVehiculosExportarPorCuenta(int pIdCuentaClienteEDS)
        {
            // The LEFT JOIN to active identifiers gives one row per identifier, or one row with
            // null identifier columns; the restriction used is the vehicle's highest
            // IdRestriccionVehiculo. Subquery a sums sales linked to online authorizations from
            // the earlier of month start and week start (WEEKDAY is 0 on Monday): on a Wednesday
            // that is the 2nd, the week began on the previous month's last day, so LEAST picks
            // that Monday. SUM of a comparison counts matching sales, IF(rv.PorVolumen, …) adds
            // volume or money, and the outer IFNULL gives 0 for vehicles with no sales.
            return Conexion.TraerTabla(
                "SELECT c.Nombre AS NombreCliente, cu.Nombre AS NombreCuenta, v.Placa, i.IdTipoIdentificador, i.IdentificadorWeb AS Identificador, "
                + "r.VisitasDia, r.VisitasSemana, r.VisitasMes, r.PorVolumen, r.ValorVisita, r.ValorSemana, r.ValorMes, "
                + "IFNULL(a.VisitasDia, 0) AS AcumuladoVisitasDia, IFNULL(a.VisitasSemana, 0) AS AcumuladoVisitasSemana, IFNULL(a.VisitasMes, 0) AS AcumuladoVisitasMes, "
                + "IFNULL(a.ValorDia, 0) AS AcumuladoValorDia, IFNULL(a.ValorSemana, 0) AS AcumuladoValorSemana, IFNULL(a.ValorMes, 0) AS AcumuladoValorMes, "
                + "(SELECT GROUP_CONCAT(d.Dia) FROM RestriccionDia d WHERE d.IdRestriccionVehiculo = r.IdRestriccionVehiculo) AS Dias, "
                + "(SELECT GROUP_CONCAT(f.IdFamiliaProducto) FROM RestriccionFamiliaProducto f WHERE f.IdRestriccionVehiculo = r.IdRestriccionVehiculo) AS Familias "
                + "FROM Vehiculo v JOIN CuentaClienteEDS cu ON cu.IdCuentaClienteEDS = v.IdCuentaClienteEDS JOIN ClienteEDS c ON c.IdClienteEDS = v.IdClienteEDS "
                + "LEFT JOIN Identificador i ON i.IdVehiculo = v.IdVehiculo AND i.Activo = 1 "
                + "LEFT JOIN RestriccionVehiculo r ON r.IdRestriccionVehiculo = (SELECT MAX(IdRestriccionVehiculo) FROM RestriccionVehiculo WHERE IdVehiculo = v.IdVehiculo) "
                + "LEFT JOIN (SELECT ao.IdVehiculo, SUM(x.FechaFinal >= CURDATE()) AS VisitasDia, "
                + "SUM(x.FechaFinal >= CURDATE() - INTERVAL WEEKDAY(CURDATE()) DAY) AS VisitasSemana, SUM(x.FechaFinal >= DATE_FORMAT(CURDATE(), '%Y-%m-01')) AS VisitasMes, "
                + "SUM(IF(x.FechaFinal >= CURDATE(), IF(rv.PorVolumen, x.Volumen, x.Dinero), 0)) AS ValorDia, "
                + "SUM(IF(x.FechaFinal >= CURDATE() - INTERVAL WEEKDAY(CURDATE()) DAY, IF(rv.PorVolumen, x.Volumen, x.Dinero), 0)) AS ValorSemana, "
                + "SUM(IF(x.FechaFinal >= DATE_FORMAT(CURDATE(), '%Y-%m-01'), IF(rv.PorVolumen, x.Volumen, x.Dinero), 0)) AS ValorMes "
                + "FROM AutorizacionOnLine ao JOIN Venta x ON x.IdAutorizacionOnLine = ao.IdAutorizacionOnLine "
                + "LEFT JOIN RestriccionVehiculo rv ON rv.IdVehiculo = ao.IdVehiculo "
                + "WHERE ao.IdCuentaClienteEDS = @idCuenta AND x.FechaFinal >= LEAST(DATE_FORMAT(CURDATE(), '%Y-%m-01'), CURDATE() - INTERVAL WEEKDAY(CURDATE()) DAY) "
                + "GROUP BY ao.IdVehiculo) a ON a.IdVehiculo = v.IdVehiculo "
                + "WHERE v.IdCuentaClienteEDS = @idCuenta ORDER BY v.Placa, i.IdIdentificador",
                "@idCuenta", pIdCuentaClienteEDS);
        }
    }
}
