using Entidades;
using IOTData;
using System;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Isleros (vendedores) de la estacion.
    /// </summary>
    public class IsleroBL
    {
        /// <summary>El islero con ese id; sin fila, un Islero vacio con idIslero 0.</summary>
        public Islero traerIslero(int pIdIslero)
        {
            IsleroDA vlIsleroDA = new IsleroDA();
            Islero vlIslero = new Islero();
            DataTable vlIsleroTable = vlIsleroDA.traerIslero(pIdIslero);
            if (vlIsleroTable.Rows.Count > 0)
            {
                DataRow vlRow = vlIsleroTable.Rows[0];
                vlIslero.idIslero = Convert.ToInt32(vlRow["IdIslero"]);
                vlIslero.idEstacion = Convert.ToInt32(vlRow["IdEstacion"]);
                vlIslero.cedula = Convert.ToString(vlRow["Cedula"]);
                vlIslero.nombres = Convert.ToString(vlRow["Nombres"]);
                vlIslero.apellidos = Convert.ToString(vlRow["Apellidos"]);
                vlIslero.clave = Convert.ToString(vlRow["Clave"]);
            }
            return vlIslero;
        }
    }
}
