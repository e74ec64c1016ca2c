/*
 * Stores consumption restrictions for fleet vehicles. Each restriction has a header row in
 * RestriccionVehiculo with limits per visit, day, week and month, and three child lists of allowed
 * days, stations and product families keyed by the header's id. The vehicle is located by owner
 * and plate, which the insert and header read use instead of a vehicle id. The child lists need
 * that header id, so they are written through GuardarListas after an insert or update and read by
 * id after TraerRestriccionVehiculo.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Restricciones de consumo de los vehiculos de flota (RestriccionVehiculo y sus dias, estaciones y
    /// familias de producto, tablas de 07_flota.sql).
    /// </summary>
    public class RestriccionVehiculoDA
    {
        public DataTable TraerRestriccionVehiculo(int pIdPropietarioEDS, string pPlaca)
        {
            // The join to Vehiculo resolves owner and plate. If the vehicle has several
            // restriction rows, only the one with the highest id is returned, and an empty table
            // is returned when it has none.
            return Conexion.TraerTabla(
                "SELECT r.IdRestriccionVehiculo, v.IdPropietarioEDS, v.Placa, r.Activa, r.PorVolumen, r.VisitasDia, r.VisitasSemana, r.VisitasMes, "
                + "r.ValorVisita, r.ValorSemana, r.ValorMes FROM RestriccionVehiculo r JOIN Vehiculo v ON v.IdVehiculo = r.IdVehiculo "
                + "WHERE v.IdPropietarioEDS = @idPropietario AND v.Placa = @placa ORDER BY r.IdRestriccionVehiculo DESC LIMIT 1",
                "@idPropietario", pIdPropietarioEDS, "@placa", pPlaca);
        }

        public DataTable TraerRestriccionesDia(int pIdRestriccionVehiculo)
        {
            // Gives one row per allowed day, in ascending order; the station and family reads
            // below work the same way for their own table.
            return Conexion.TraerTabla("SELECT IdRestriccionVehiculo, Dia FROM RestriccionDia WHERE IdRestriccionVehiculo = @id ORDER BY Dia", "@id", pIdRestriccionVehiculo);
        }

        public DataTable TraerRestriccionesEstacion(int pIdRestriccionVehiculo)
        {
            return Conexion.TraerTabla("SELECT IdRestriccionVehiculo, IdEstacion FROM RestriccionEstacion WHERE IdRestriccionVehiculo = @id ORDER BY IdEstacion", "@id", pIdRestriccionVehiculo);
        }

        public DataTable TraerRestriccionesFamiliaProducto(int pIdRestriccionVehiculo)
        {
            return Conexion.TraerTabla("SELECT IdRestriccionVehiculo, IdFamiliaProducto FROM RestriccionFamiliaProducto WHERE IdRestriccionVehiculo = @id ORDER BY IdFamiliaProducto", "@id", pIdRestriccionVehiculo);
        }

        /// <summary>Id de la restriccion nueva del vehiculo (propietario y placa).</summary>
        public int InsertarRestriccionVehiculo(int pIdPropietarioEDS, string pPlaca, bool pActiva, bool pPorVolumen, int pVisitasDia, int pVisitasSemana, int pVisitasMes,
            decimal pValorVisita, decimal pValorSemana, decimal pValorMes)
        {
            // INSERT with SELECT takes IdVehiculo straight from Vehiculo by owner and plate, so no
            // separate lookup is needed, and LAST_INSERT_ID in the same command returns the new
            // id.
            return Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO RestriccionVehiculo (IdVehiculo, Activa, PorVolumen, VisitasDia, VisitasSemana, VisitasMes, ValorVisita, ValorSemana, ValorMes) "
                + "SELECT IdVehiculo, @activa, @porVolumen, @visitasDia, @visitasSemana, @visitasMes, @valorVisita, @valorSemana, @valorMes "
                + "FROM Vehiculo WHERE IdPropietarioEDS = @idPropietario AND Placa = @placa; SELECT LAST_INSERT_ID();",
                "@idPropietario", pIdPropietarioEDS, "@placa", pPlaca, "@activa", pActiva, "@porVolumen", pPorVolumen, "@visitasDia", pVisitasDia,
                "@visitasSemana", pVisitasSemana, "@visitasMes", pVisitasMes, "@valorVisita", pValorVisita, "@valorSemana", pValorSemana, "@valorMes", pValorMes));
        }

        public int ActualizarRestriccionVehiculo(int pIdRestriccionVehiculo, bool pActiva, bool pPorVolumen, int pVisitasDia, int pVisitasSemana, int pVisitasMes,
            decimal pValorVisita, decimal pValorSemana, decimal pValorMes)
        {
            // Returns the affected row count and changes only the header's limits; the vehicle and
            // the child lists are left as they are.
            return Conexion.Ejecutar(
                "UPDATE RestriccionVehiculo SET Activa = @activa, PorVolumen = @porVolumen, VisitasDia = @visitasDia, VisitasSemana = @visitasSemana, "
                + "VisitasMes = @visitasMes, ValorVisita = @valorVisita, ValorSemana = @valorSemana, ValorMes = @valorMes WHERE IdRestriccionVehiculo = @id",
                "@id", pIdRestriccionVehiculo, "@activa", pActiva, "@porVolumen", pPorVolumen, "@visitasDia", pVisitasDia,
                "@visitasSemana", pVisitasSemana, "@visitasMes", pVisitasMes, "@valorVisita", pValorVisita, "@valorSemana", pValorSemana, "@valorMes", pValorMes);
        }

        /// <summary>Reemplaza los dias, estaciones y familias permitidos de la restriccion.</summary>
        public void GuardarListas(int pIdRestriccionVehiculo, List<int> pDias, List<int> pEstaciones, List<string> pFamilias)
        {
            // All three lists are cleared first so they end up exactly as given: stored days 1, 2,
            // 3 with pDias {5} leave only day 5, and an empty list leaves that list empty.
            Conexion.Ejecutar("DELETE FROM RestriccionDia WHERE IdRestriccionVehiculo = @id; DELETE FROM RestriccionEstacion WHERE IdRestriccionVehiculo = @id; "
                + "DELETE FROM RestriccionFamiliaProducto WHERE IdRestriccionVehiculo = @id", "@id", pIdRestriccionVehiculo);
            // Each element is written with its own INSERT, in list order.
            foreach (int vlDia in pDias)
                Conexion.Ejecutar("INSERT INTO RestriccionDia (IdRestriccionVehiculo, Dia) VALUES (@id, @dia)", "@id", pIdRestriccionVehiculo, "@dia", vlDia);
            foreach (int vlEstacion in pEstaciones)
                Conexion.Ejecutar("INSERT INTO RestriccionEstacion (IdRestriccionVehiculo, IdEstacion) VALUES (@id, @estacion)", "@id", pIdRestriccionVehiculo, "@estacion", vlEstacion);
            // Families are passed as strings, unlike days and stations, which are integers.
            foreach (string vlFamilia in pFamilias)
                Conexion.Ejecutar("INSERT INTO RestriccionFamiliaProducto (IdRestriccionVehiculo, IdFamiliaProducto) VALUES (@id, @familia)", "@id", pIdRestriccionVehiculo, "@familia", vlFamilia);
        }
    }
}
