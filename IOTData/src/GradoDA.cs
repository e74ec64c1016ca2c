using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Grados (mangueras) de las posiciones (tabla Grado). El numero local del grado no se repite en
    /// la posicion: las ventas llegan por numero de posicion y numero de grado.
    /// </summary>
    public class GradoDA
    {
        public DataTable TraerGrado(int pIdGrado)
        {
            string sql = "SELECT IdGrado, IdPosicion, NumeroGradoLocal, IdTanque, IdNivelPrecio, Activo FROM Grado WHERE IdGrado = @idGrado";
            return Conexion.TraerTabla(sql, "@idGrado", pIdGrado);
        }

        /// <summary>Otros grados de la posicion con ese numero (pIdGrado se excluye; 0 = ninguno).</summary>
        public int ContarNumeroGrado(int pIdPosicion, int pNumeroLocal, int pIdGrado)
        {
            string sql = "SELECT COUNT(*) FROM Grado WHERE IdPosicion = @idPosicion AND NumeroGradoLocal = @numero AND IdGrado <> @idGrado";
            return Convert.ToInt32(Conexion.Escalar(sql, "@idPosicion", pIdPosicion, "@numero", pNumeroLocal, "@idGrado", pIdGrado));
        }

        /// <summary>Id del grado nuevo.</summary>
        public int InsertarGrado(int pIdPosicion, int pNumeroLocal, int pIdTanque, int pIdNivelPrecio, bool pActivo)
        {
            string sql = "INSERT INTO Grado (IdPosicion, NumeroGradoLocal, IdTanque, IdNivelPrecio, Activo) "
                + "VALUES (@idPosicion, @numero, @idTanque, @idNivelPrecio, @activo); SELECT LAST_INSERT_ID();";
            return Convert.ToInt32(Conexion.Escalar(sql, "@idPosicion", pIdPosicion, "@numero", pNumeroLocal, "@idTanque", pIdTanque,
                "@idNivelPrecio", pIdNivelPrecio, "@activo", pActivo));
        }

        public int ActualizarGrado(int pIdGrado, int pIdPosicion, int pNumeroLocal, int pIdTanque, int pIdNivelPrecio, bool pActivo)
        {
            string sql = "UPDATE Grado SET IdPosicion = @idPosicion, NumeroGradoLocal = @numero, IdTanque = @idTanque, IdNivelPrecio = @idNivelPrecio, "
                + "Activo = @activo WHERE IdGrado = @idGrado";
            return Conexion.Ejecutar(sql, "@idGrado", pIdGrado, "@idPosicion", pIdPosicion, "@numero", pNumeroLocal, "@idTanque", pIdTanque,
                "@idNivelPrecio", pIdNivelPrecio, "@activo", pActivo);
        }
    }
}
