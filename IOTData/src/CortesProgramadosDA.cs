using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Cortes programados de la estacion (tabla CorteProgramado): dia de la semana (0 = domingo) y hora.
    /// Un cambio deja Sincronizado en 0 hasta que el controlador local lo tome.
    /// </summary>
    public class CortesProgramadosDA
    {
        public DataTable TraerCortesProgramadosEstacion(int pIdEstacion)
        {
            string sql = "SELECT IdCorteProgramado, IdEstacion, Dia, Hora, Sincronizado FROM CorteProgramado WHERE IdEstacion = @idEstacion ORDER BY Dia, Hora";
            return Conexion.TraerTabla(sql, "@idEstacion", pIdEstacion);
        }

        public DataTable TraerCorteProgramado(int pIdCorteProgramado)
        {
            string sql = "SELECT IdCorteProgramado, IdEstacion, Dia, Hora, Sincronizado FROM CorteProgramado WHERE IdCorteProgramado = @id";
            return Conexion.TraerTabla(sql, "@id", pIdCorteProgramado);
        }

        /// <summary>Otros cortes de la estacion el mismo dia a la misma hora (pIdCorteProgramado se excluye; 0 = ninguno).</summary>
        public int ContarCorteProgramado(int pIdEstacion, int pDia, TimeSpan pHora, int pIdCorteProgramado)
        {
            string sql = "SELECT COUNT(*) FROM CorteProgramado WHERE IdEstacion = @idEstacion AND Dia = @dia AND Hora = @hora AND IdCorteProgramado <> @id";
            return Convert.ToInt32(Conexion.Escalar(sql, "@idEstacion", pIdEstacion, "@dia", pDia, "@hora", pHora, "@id", pIdCorteProgramado));
        }

        /// <summary>Id del corte programado nuevo.</summary>
        public int InsertarCorteProgramado(int pIdEstacion, int pDia, TimeSpan pHora)
        {
            string sql = "INSERT INTO CorteProgramado (IdEstacion, Dia, Hora, Sincronizado) VALUES (@idEstacion, @dia, @hora, 0); SELECT LAST_INSERT_ID();";
            return Convert.ToInt32(Conexion.Escalar(sql, "@idEstacion", pIdEstacion, "@dia", pDia, "@hora", pHora));
        }

        public int ActualizarCorteProgramado(int pIdCorteProgramado, int pDia, TimeSpan pHora)
        {
            string sql = "UPDATE CorteProgramado SET Dia = @dia, Hora = @hora, Sincronizado = 0 WHERE IdCorteProgramado = @id";
            return Conexion.Ejecutar(sql, "@id", pIdCorteProgramado, "@dia", pDia, "@hora", pHora);
        }
    }
}
