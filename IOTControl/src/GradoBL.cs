/*
 * Reads and writes grados through GradoDA and takes the station-wide list from EstacionBL. Insert
 * and update first ask GradoDA how many grados in the same position already use the requested
 * local number, and return a negative code without writing when there is any. The last argument of
 * that count is 0 on insert and the grado's own id on update.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Grados (mangueras). El numero del grado no se repite en su posicion: al insertar -2, al
    /// actualizar -1.
    /// </summary>
    public class GradoBL
    {
        public List<Grado> TraerGrados(int pIdEstacion)
        {
            return new EstacionBL().traerGrados(pIdEstacion);
        }

        /// <summary>El grado con ese id; sin fila, un Grado vacio.</summary>
        public Grado TraerGrado(int pIdGrado)
        {
            // Returned as is when the id has no row, so callers get a Grado with default values
            // rather than null.
            Grado vlGrado = new Grado();
            DataTable vlTabla = new GradoDA().TraerGrado(pIdGrado);
            if (vlTabla.Rows.Count > 0)
            {
                DataRow vlRow = vlTabla.Rows[0];
                vlGrado.idGrado = Convert.ToInt32(vlRow["IdGrado"]);
                vlGrado.idPosicion = Convert.ToInt32(vlRow["IdPosicion"]);
                vlGrado.numeroGradoLocal = Convert.ToInt32(vlRow["NumeroGradoLocal"]);
                vlGrado.idTanque = Convert.ToInt32(vlRow["IdTanque"]);
                vlGrado.idNivelPrecio = Convert.ToInt32(vlRow["IdNivelPrecio"]);
                vlGrado.activo = Convert.ToBoolean(vlRow["Activo"]);
            }
            return vlGrado;
        }

        public int InsertarGrado(Grado pGrado)
        {
            GradoDA vlGradoDA = new GradoDA();
            if (vlGradoDA.ContarNumeroGrado(pGrado.idPosicion, pGrado.numeroGradoLocal, 0) > 0)
            {
                // The duplicate codes differ: insert gives -2 and update gives -1, so callers must
                // test the one that belongs to the operation.
                return -2;
            }
            // Otherwise GradoDA's result is returned unchanged. Only the two duplicate codes are
            // produced in this class.
            return vlGradoDA.InsertarGrado(pGrado.idPosicion, pGrado.numeroGradoLocal, pGrado.idTanque, pGrado.idNivelPrecio, pGrado.activo);
        }

        public int ActualizarGrado(Grado pGrado)
        {
            GradoDA vlGradoDA = new GradoDA();
            if (vlGradoDA.ContarNumeroGrado(pGrado.idPosicion, pGrado.numeroGradoLocal, pGrado.idGrado) > 0)
            {
                return -1;
            }
            return vlGradoDA.ActualizarGrado(pGrado.idGrado, pGrado.idPosicion, pGrado.numeroGradoLocal, pGrado.idTanque, pGrado.idNivelPrecio, pGrado.activo);
        }
    }
}
