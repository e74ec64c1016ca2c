/*
 * Reads, creates and edits client discount rows in DescuentoClienteEDS, where each discount is a
 * Valor flagged by EsPorcentaje, with an end date and an active flag.
 */
using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Descuentos de los clientes de flota (DescuentoClienteEDS); el credito local (CreditoDA) aplica
    /// el vigente al autorizar.
    /// </summary>
    public class DescuentoClienteEDSDA
    {
        /// <summary>
        /// Column list shared by both reads; the trailing space lets a WHERE clause be appended.
        /// </summary>
        private const string Columnas = "SELECT IdDescuentoClienteEDS, IdClienteEDS, Valor, EsPorcentaje, FechaCreacion, FechaFinalizacion, Activo FROM DescuentoClienteEDS ";

        public DataTable TraerDescuentoClienteEDS(int pIdDescuentoClienteEDS)
        {
            return Conexion.TraerTabla(Columnas + "WHERE IdDescuentoClienteEDS = @id", "@id", pIdDescuentoClienteEDS);
        }

        public DataTable TraerDescuentosClienteEDS(int pIdClienteEDS)
        {
            return Conexion.TraerTabla(Columnas + "WHERE IdClienteEDS = @idCliente ORDER BY IdDescuentoClienteEDS", "@idCliente", pIdClienteEDS);
        }

        /// <summary>
        /// FechaCreacion is set by the database with NOW() rather than taken from the caller, and
        /// the new row's id comes back from LAST_INSERT_ID in the same batch.
        /// </summary>
        public int InsertarDescuentoClienteEDS(int pIdClienteEDS, decimal pValor, bool pEsPorcentaje, DateTime pFechaFinalizacion, bool pActivo)
        {
            return Convert.ToInt32(Conexion.Escalar(
                "INSERT INTO DescuentoClienteEDS (IdClienteEDS, Valor, EsPorcentaje, FechaCreacion, FechaFinalizacion, Activo) "
                + "VALUES (@idCliente, @valor, @esPorcentaje, NOW(), @finalizacion, @activo); SELECT LAST_INSERT_ID();",
                "@idCliente", pIdClienteEDS, "@valor", pValor, "@esPorcentaje", pEsPorcentaje, "@finalizacion", pFechaFinalizacion, "@activo", pActivo));
        }

        /// <summary>
        /// Only Valor, EsPorcentaje, FechaFinalizacion and Activo change; the owning client and
        /// FechaCreacion stay as inserted.
        /// </summary>
        public int ActualizarDescuentoClienteEDS(int pIdDescuentoClienteEDS, decimal pValor, bool pEsPorcentaje, DateTime pFechaFinalizacion, bool pActivo)
        {
            return Conexion.Ejecutar(
                "UPDATE DescuentoClienteEDS SET Valor = @valor, EsPorcentaje = @esPorcentaje, FechaFinalizacion = @finalizacion, Activo = @activo "
                + "WHERE IdDescuentoClienteEDS = @id",
                "@id", pIdDescuentoClienteEDS, "@valor", pValor, "@esPorcentaje", pEsPorcentaje, "@finalizacion", pFechaFinalizacion, "@activo", pActivo);
        }
    }
}
