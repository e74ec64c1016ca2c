using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Dispensadores y sus posiciones (tablas de 01_estacion.sql).
    /// </summary>
    public class DispensadorDA
    {
        public DataTable TraerDispensador(string pIdDispensador)
        {
            string sql = "SELECT d.IdDispensador, d.IdIsla, d.IdEstacion, i.NumeroIslaLocal, d.NumeroDispensadorLocal, d.Marca, d.Modelo, d.Activo, "
                + "d.IpLocal, d.DigitosDinero, d.PPUx10, d.ProximoServicio FROM Dispensador d LEFT JOIN Isla i ON i.IdIsla = d.IdIsla "
                + "WHERE d.IdDispensador = @idDispensador";
            return Conexion.TraerTabla(sql, "@idDispensador", pIdDispensador);
        }

        public DataTable traerPosicionesDispensador(string pIdDispensador)
        {
            string sql = "SELECT p.IdPosicion, p.NumeroPosicionLocal, p.NumeroGrados, p.Activo, p.IdDispensador, d.NumeroDispensadorLocal, "
                + "d.IdIsla, i.NumeroIslaLocal, p.NoIbutton, p.NoImpresora, p.NoTag, p.NoBanda "
                + "FROM Posicion p JOIN Dispensador d ON d.IdDispensador = p.IdDispensador LEFT JOIN Isla i ON i.IdIsla = d.IdIsla "
                + "WHERE p.IdDispensador = @idDispensador ORDER BY p.NumeroPosicionLocal";
            return Conexion.TraerTabla(sql, "@idDispensador", pIdDispensador);
        }

        /// <summary>
        /// Registra la solicitud de lectura Veeder-Root (SolicitudVeederRoot) y la hora en VeederRoot.
        /// </summary>
        public bool insertarSolicitudMedidasVeederRoot(string pIdVeederRoot, int pIdEstacion, string pClientId)
        {
            string sql = "INSERT INTO SolicitudVeederRoot (IdVeederRoot, IdEstacion, ClientId, FechaSolicitud) VALUES (@idVeederRoot, @idEstacion, @clientId, NOW());"
                + "UPDATE VeederRoot SET FechaUltimaSolicitud = NOW() WHERE IdVeederRoot = @idVeederRoot;";
            return Conexion.Ejecutar(sql, "@idVeederRoot", pIdVeederRoot, "@idEstacion", pIdEstacion, "@clientId", pClientId) > 0;
        }
    }
}
