using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Islas de la estacion (tabla Isla). El numero local de la isla no se repite en la estacion.
    /// </summary>
    public class IslaDA
    {
        public DataTable TraerIsla(int pIdIsla)
        {
            return Conexion.TraerTabla("SELECT IdIsla, IdEstacion, NumeroIslaLocal, Activo FROM Isla WHERE IdIsla = @idIsla", "@idIsla", pIdIsla);
        }

        /// <summary>Otras islas de la estacion con ese numero local (pIdIsla se excluye; 0 = ninguna).</summary>
        public int ContarNumeroIsla(int pIdEstacion, int pNumeroLocal, int pIdIsla)
        {
            string sql = "SELECT COUNT(*) FROM Isla WHERE IdEstacion = @idEstacion AND NumeroIslaLocal = @numero AND IdIsla <> @idIsla";
            return Convert.ToInt32(Conexion.Escalar(sql, "@idEstacion", pIdEstacion, "@numero", pNumeroLocal, "@idIsla", pIdIsla));
        }

        /// <summary>Id de la isla nueva.</summary>
        public int InsertarIsla(int pIdEstacion, int pNumeroLocal, bool pActivo)
        {
            string sql = "INSERT INTO Isla (IdEstacion, NumeroIslaLocal, Activo, FechaActualizacion) VALUES (@idEstacion, @numero, @activo, NOW()); "
                + "SELECT LAST_INSERT_ID();";
            return Convert.ToInt32(Conexion.Escalar(sql, "@idEstacion", pIdEstacion, "@numero", pNumeroLocal, "@activo", pActivo));
        }

        public int ActualizarIsla(int pIdIsla, int pNumeroLocal, bool pActivo)
        {
            string sql = "UPDATE Isla SET NumeroIslaLocal = @numero, Activo = @activo, FechaActualizacion = NOW() WHERE IdIsla = @idIsla";
            return Conexion.Ejecutar(sql, "@idIsla", pIdIsla, "@numero", pNumeroLocal, "@activo", pActivo);
        }

        public int cambiarEstadoIsla(int pIdIsla, bool pActivo)
        {
            string sql = "UPDATE Isla SET Activo = @activo, FechaActualizacion = NOW() WHERE IdIsla = @idIsla";
            return Conexion.Ejecutar(sql, "@idIsla", pIdIsla, "@activo", pActivo);
        }
    }
}
