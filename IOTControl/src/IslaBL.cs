/*
 * Manages the islands of a station through IslaDA and takes the list from EstacionBL. Insert and
 * update both count the islands of the same station that already use the requested local number.
 * The last argument of that count is 0 or the island's own id, and the method returns -1 without
 * writing when the count is positive. To add a dispenser, the island is looked up first so the
 * dispenser takes the island's station.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Islas de la estacion. Codigos: id nuevo o filas (&gt;0), -1 numero de isla repetido en la estacion.
    /// </summary>
    public class IslaBL
    {
        public List<Isla> TraerIslas(int pIdEstacion)
        {
            return new EstacionBL().traerIslas(pIdEstacion);
        }

        /// <summary>La isla con ese id; sin fila, una Isla vacia.</summary>
        public Isla TraerIsla(int pIdIsla)
        {
            // When the id has no row, this Isla is returned unfilled, with default values.
            Isla vlIsla = new Isla();
            DataTable vlTabla = new IslaDA().TraerIsla(pIdIsla);
            if (vlTabla.Rows.Count > 0)
            {
                DataRow vlRow = vlTabla.Rows[0];
                vlIsla.idIsla = Convert.ToInt32(vlRow["IdIsla"]);
                vlIsla.IdEstacion = Convert.ToInt32(vlRow["IdEstacion"]);
                vlIsla.numeroLocal = Convert.ToInt32(vlRow["NumeroIslaLocal"]);
                vlIsla.activo = Convert.ToBoolean(vlRow["Activo"]);
            }
            return vlIsla;
        }

        public int InsertarIsla(Isla pIsla)
        {
            IslaDA vlIslaDA = new IslaDA();
            if (vlIslaDA.ContarNumeroIsla(pIsla.IdEstacion, pIsla.numeroLocal, 0) > 0)
            {
                return -1;
            }
            return vlIslaDA.InsertarIsla(pIsla.IdEstacion, pIsla.numeroLocal, pIsla.activo);
        }

        public int ActualizarIsla(Isla pIsla)
        {
            IslaDA vlIslaDA = new IslaDA();
            if (vlIslaDA.ContarNumeroIsla(pIsla.IdEstacion, pIsla.numeroLocal, pIsla.idIsla) > 0)
            {
                return -1;
            }
            // Only id, number and state are sent. IdEstacion is used for the duplicate check but
            // is not written.
            return vlIslaDA.ActualizarIsla(pIsla.idIsla, pIsla.numeroLocal, pIsla.activo);
        }

        public int cambiarEstadoIsla(int pIdIsla, bool pActivo)
        {
            // Changes only the active flag and does no duplicate check.
            return new IslaDA().cambiarEstadoIsla(pIdIsla, pActivo);
        }

        /// <summary>Agrega un dispensador a la isla, en la estacion de la isla.</summary>
        public int insertarDispensador(Dispensador pDispensador)
        {
            // This overwrites any idEstacion the caller set. If the island id has no row, the
            // dispenser gets the empty Isla's default station id.
            pDispensador.idEstacion = TraerIsla(pDispensador.idIsla).IdEstacion;
            return new DispensadorBL().InsertarDispensador(pDispensador);
        }
    }
}
