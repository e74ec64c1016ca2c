/*
 * Reads and writes dispenser positions and lists the active grades of a position with the product
 * family each dispenses. A position number must be unique per station, not per dispenser;
 * ContarNumeroPosicion gives the count for that check, and the write methods do not call it
 * themselves.
 */
using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Posiciones (caras) de los dispensadores (tabla Posicion). El numero local de la posicion no se
    /// repite en la estacion: las ventas llegan por estacion y numero de posicion.
    /// </summary>
    public class PosicionDA
    {
        public DataTable TraerPosicion(int pIdPosicion)
        {
            string sql = "SELECT IdPosicion, IdDispensador, NumeroPosicionLocal, NumeroGrados, Activo, NoIbutton, NoImpresora, NoTag, NoBanda, "
                + "Multiplo15Posicion FROM Posicion WHERE IdPosicion = @idPosicion";
            return Conexion.TraerTabla(sql, "@idPosicion", pIdPosicion);
        }

        /// <summary>Otras posiciones con ese numero en la estacion del dispensador (pIdPosicion se excluye; 0 = ninguna).</summary>
        public int ContarNumeroPosicion(string pIdDispensador, int pNumeroLocal, int pIdPosicion)
        {
            // d is the dispenser of each position and dn the dispenser passed in; joining them on
            // IdEstacion keeps only positions in dn's station. Example: a station with dispensers
            // A and B and position number 3 on A; called with B, 3 and 0, the count is 1. An
            // unknown dispenser id joins nothing and gives 0.
            string sql = "SELECT COUNT(*) FROM Posicion p JOIN Dispensador d ON d.IdDispensador = p.IdDispensador "
                + "JOIN Dispensador dn ON dn.IdDispensador = @idDispensador AND dn.IdEstacion = d.IdEstacion "
                + "WHERE p.NumeroPosicionLocal = @numero AND p.IdPosicion <> @idPosicion";
            return Convert.ToInt32(Conexion.Escalar(sql, "@idDispensador", pIdDispensador, "@numero", pNumeroLocal, "@idPosicion", pIdPosicion));
        }

        /// <summary>Id de la posicion nueva.</summary>
        public int InsertarPosicion(string pIdDispensador, int pNumeroLocal, int pNumeroGrados, bool pActivo, int pNoIbutton, int pNoImpresora,
            int pNoTag, int pNoBanda, int pMultiplo15)
        {
            // Returns the new IdPosicion from SELECT LAST_INSERT_ID() run after the INSERT in the
            // same command.
            string sql = "INSERT INTO Posicion (IdDispensador, NumeroPosicionLocal, NumeroGrados, Activo, NoIbutton, NoImpresora, NoTag, NoBanda, Multiplo15Posicion) "
                + "VALUES (@idDispensador, @numero, @grados, @activo, @ibutton, @impresora, @tag, @banda, @multiplo15); SELECT LAST_INSERT_ID();";
            return Convert.ToInt32(Conexion.Escalar(sql, "@idDispensador", pIdDispensador, "@numero", pNumeroLocal, "@grados", pNumeroGrados,
                "@activo", pActivo, "@ibutton", pNoIbutton, "@impresora", pNoImpresora, "@tag", pNoTag, "@banda", pNoBanda, "@multiplo15", pMultiplo15));
        }

        public int ActualizarPosicion(int pIdPosicion, string pIdDispensador, int pNumeroLocal, int pNumeroGrados, bool pActivo, int pNoIbutton,
            int pNoImpresora, int pNoTag, int pNoBanda)
        {
            // Multiplo15Posicion is set only on insert; this update leaves it as it is.
            // IdDispensador is among the updated columns, so a position can be moved to another
            // dispenser.
            string sql = "UPDATE Posicion SET IdDispensador = @idDispensador, NumeroPosicionLocal = @numero, NumeroGrados = @grados, Activo = @activo, "
                + "NoIbutton = @ibutton, NoImpresora = @impresora, NoTag = @tag, NoBanda = @banda WHERE IdPosicion = @idPosicion";
            return Conexion.Ejecutar(sql, "@idPosicion", pIdPosicion, "@idDispensador", pIdDispensador, "@numero", pNumeroLocal, "@grados", pNumeroGrados,
                "@activo", pActivo, "@ibutton", pNoIbutton, "@impresora", pNoImpresora, "@tag", pNoTag, "@banda", pNoBanda);
        }

        public int cambiarEstadoPosicion(int pIdPosicion, bool pActivo)
        {
            return Conexion.Ejecutar("UPDATE Posicion SET Activo = @activo WHERE IdPosicion = @idPosicion", "@idPosicion", pIdPosicion, "@activo", pActivo);
        }

        /// <summary>Grados activos de la posicion con la familia del producto de su tanque.</summary>
        public DataTable traerProductosPosicion(int pIdPosicion)
        {
            // Inner joins to Tanque and Producto drop grades without a tank or product; the LEFT
            // JOIN keeps products with no family, and IFNULL then falls back to the product name.
            string sql = "SELECT g.IdGrado, g.NumeroGradoLocal, IFNULL(f.FamiliaProducto, pr.NombreProducto) AS FamiliaProducto FROM Grado g "
                + "JOIN Tanque t ON t.IdTanque = g.IdTanque JOIN Producto pr ON pr.IdProducto = t.IdProducto "
                + "LEFT JOIN FamiliaProducto f ON f.IdFamiliaProducto = pr.IdFamiliaProducto "
                + "WHERE g.IdPosicion = @idPosicion AND g.Activo = 1 ORDER BY g.NumeroGradoLocal";
            return Conexion.TraerTabla(sql, "@idPosicion", pIdPosicion);
        }
    }
}
