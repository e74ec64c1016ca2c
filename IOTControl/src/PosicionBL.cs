/*
 * Manages dispenser positions: it lists them through EstacionBL, reads one by id, inserts and
 * updates them, toggles the active flag, and reads the grades attached to a position. Before
 * writing, insert and update ask PosicionDA.ContarNumeroPosicion whether the local position number
 * is already used on the dispenser, and return -1 if so. Grade insert and single-grade lookup are
 * delegated to GradoBL.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Posiciones de los dispensadores. Codigos: id nuevo o filas (&gt;0), -1 numero de posicion repetido
    /// en la estacion.
    /// </summary>
    public class PosicionBL
    {
        public List<Posicion> TraerPosiciones(int pIdEstacion)
        {
            // Delegates to EstacionBL.traerPosiciones, so both classes return the same list for a
            // station.
            return new EstacionBL().traerPosiciones(pIdEstacion);
        }

        /// <summary>La posicion con ese id; sin fila, una Posicion vacia.</summary>
        public Posicion TraerPosicion(int pIdPosicion)
        {
            // Fields keep their defaults when no row matches, so an unknown id returns an empty
            // Posicion rather than null.
            Posicion vlPosicion = new Posicion();
            DataTable vlTabla = new PosicionDA().TraerPosicion(pIdPosicion);
            if (vlTabla.Rows.Count > 0)
            {
                DataRow vlRow = vlTabla.Rows[0];
                vlPosicion.idPosicion = Convert.ToInt32(vlRow["IdPosicion"]);
                vlPosicion.idDispensador = vlRow["IdDispensador"].ToString();
                vlPosicion.numeroPosicionLocal = Convert.ToInt32(vlRow["NumeroPosicionLocal"]);
                vlPosicion.numeroGrados = Convert.ToInt32(vlRow["NumeroGrados"]);
                vlPosicion.activo = Convert.ToBoolean(vlRow["Activo"]);
                vlPosicion.noIbutton = Convert.ToInt32(vlRow["NoIbutton"]);
                vlPosicion.noImpresora = Convert.ToInt32(vlRow["NoImpresora"]);
                vlPosicion.noTag = Convert.ToInt32(vlRow["NoTag"]);
                vlPosicion.noBanda = Convert.ToInt32(vlRow["NoBanda"]);
                vlPosicion.multipo15Posicion = Convert.ToInt32(vlRow["Multiplo15Posicion"]);
            }
            return vlPosicion;
        }

        public int InsertarPosicion(Posicion pPosicion)
        {
            PosicionDA vlPosicionDA = new PosicionDA();
            // Insert passes 0 as the third argument, where update passes the position's own id.
            // For example, if dispenser "A" already uses local number 2, inserting another 2
            // counts 1 and returns -1 without writing.
            if (vlPosicionDA.ContarNumeroPosicion(pPosicion.idDispensador, pPosicion.numeroPosicionLocal, 0) > 0)
            {
                return -1;
            }
            // Otherwise the data layer's result is returned as is; the class summary reads a
            // positive value as the new id.
            return vlPosicionDA.InsertarPosicion(pPosicion.idDispensador, pPosicion.numeroPosicionLocal, pPosicion.numeroGrados, pPosicion.activo,
                pPosicion.noIbutton, pPosicion.noImpresora, pPosicion.noTag, pPosicion.noBanda, pPosicion.multipo15Posicion);
        }

        public int ActualizarPosicion(Posicion pPosicion)
        {
            PosicionDA vlPosicionDA = new PosicionDA();
            if (vlPosicionDA.ContarNumeroPosicion(pPosicion.idDispensador, pPosicion.numeroPosicionLocal, pPosicion.idPosicion) > 0)
            {
                return -1;
            }
            // multipo15Posicion is not passed here, so that field is written only on insert.
            return vlPosicionDA.ActualizarPosicion(pPosicion.idPosicion, pPosicion.idDispensador, pPosicion.numeroPosicionLocal, pPosicion.numeroGrados,
                pPosicion.activo, pPosicion.noIbutton, pPosicion.noImpresora, pPosicion.noTag, pPosicion.noBanda);
        }

        public int cambiarEstadoPosicion(int pIdPosicion, bool pActivo)
        {
            return new PosicionDA().cambiarEstadoPosicion(pIdPosicion, pActivo);
        }

        /// <summary>Agrega un grado a la posicion (GradoBL.InsertarGrado).</summary>
        public int insertarGrado(Grado pGrado)
        {
            // Grade creation goes straight to GradoBL, with no duplicate check in this class.
            return new GradoBL().InsertarGrado(pGrado);
        }

        /// <summary>Productos (grados activos) de la posicion: IdGrado, NumeroGradoLocal y FamiliaProducto.</summary>
        public List<Grado> traerProductosPosicion(int pIdPosicion)
        {
            List<Grado> vlGrados = new List<Grado>();
            foreach (DataRow vlRow in new PosicionDA().traerProductosPosicion(pIdPosicion).Rows)
            {
                Grado vlGrado = new Grado();
                vlGrado.idGrado = Convert.ToInt32(vlRow["IdGrado"]);
                vlGrado.numeroGradoLocal = Convert.ToInt32(vlRow["NumeroGradoLocal"]);
                vlGrado.familiaProducto = vlRow["FamiliaProducto"].ToString();
                // idPosicion is set from the argument rather than read from the row.
                vlGrado.idPosicion = pIdPosicion;
                vlGrados.Add(vlGrado);
            }
            return vlGrados;
        }

        /// <summary>El grado con ese id (GradoBL.TraerGrado).</summary>
        public Grado traerProductoGrado(int pIdGrado)
        {
            return new GradoBL().TraerGrado(pIdGrado);
        }
    }
}
