using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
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
                vlIslero = CrearIslero(vlIsleroTable.Rows[0]);
            }
            return vlIslero;
        }

        /// <summary>Todos los isleros de la estacion, activos o no.</summary>
        public List<Islero> TraerIsleros(int pIdEstacion)
        {
            List<Islero> vlIsleros = new List<Islero>();
            foreach (DataRow vlRow in new IsleroDA().TraerIsleros(pIdEstacion).Rows)
            {
                vlIsleros.Add(CrearIslero(vlRow));
            }
            return vlIsleros;
        }

        /// <summary>Id del islero nuevo; -1 si la cedula ya existe en la estacion.</summary>
        public int InsertarIslero(Islero pIslero)
        {
            return new IsleroDA().InsertarIslero(pIslero.idEstacion, pIslero.cedula, pIslero.nombres, pIslero.apellidos, pIslero.clave,
                pIslero.Direccion, pIslero.Telefono, pIslero.activo, pIslero.esAdmin);
        }

        /// <summary>&gt;0 actualizado, 0 no existe en la estacion, -1 cedula repetida en la estacion.</summary>
        public int ActualizarIslero(Islero pIslero)
        {
            return new IsleroDA().ActualizarIslero(pIslero.idIslero, pIslero.idEstacion, pIslero.cedula, pIslero.nombres, pIslero.apellidos,
                pIslero.clave, pIslero.Direccion, pIslero.Telefono, pIslero.activo, pIslero.esAdmin);
        }

        /// <summary>El islero activo con esa cedula y clave; si no hay, un Islero vacio con idIslero 0.</summary>
        public Islero AutenticarIslero(string pCedula, string pClave)
        {
            DataTable vlIsleroTable = new IsleroDA().AutenticarIslero(pCedula, pClave);
            return vlIsleroTable.Rows.Count > 0 ? CrearIslero(vlIsleroTable.Rows[0]) : new Islero();
        }

        private Islero CrearIslero(DataRow pRow)
        {
            Islero vlIslero = new Islero();
            vlIslero.idIslero = Convert.ToInt32(pRow["IdIslero"]);
            vlIslero.idEstacion = Convert.ToInt32(pRow["IdEstacion"]);
            vlIslero.cedula = Convert.ToString(pRow["Cedula"]);
            vlIslero.nombres = Convert.ToString(pRow["Nombres"]);
            vlIslero.apellidos = Convert.ToString(pRow["Apellidos"]);
            vlIslero.clave = Convert.ToString(pRow["Clave"]);
            vlIslero.Direccion = Convert.ToString(pRow["Direccion"]);
            vlIslero.Telefono = Convert.ToString(pRow["Telefono"]);
            vlIslero.activo = Convert.ToBoolean(pRow["Activo"]);
            vlIslero.esAdmin = Convert.ToBoolean(pRow["EsAdmin"]);
            return vlIslero;
        }
    }
}
