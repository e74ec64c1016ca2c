using Entidades;
using IOTData;
using System;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Turnos de los isleros.
    /// </summary>
    public class TurnoBL
    {
        /// <summary>El turno que el islero abrio en esa fecha en la estacion, o null si no hay.</summary>
        public Turno traerTurnoByFechaAperturaIdIslero(int pIdIslero, DateTime pFechaApertura, int pIdEstacion)
        {
            TurnoDA vlTurnoDA = new TurnoDA();
            DataTable vlTabla = vlTurnoDA.traerTurnoByFechaAperturaIdIslero(pIdIslero, pFechaApertura, pIdEstacion);
            if (vlTabla.Rows.Count == 0)
            {
                return null;
            }
            Turno vlTurno = new Turno();
            vlTurno.idTurnoLocal = Convert.ToInt32(vlTabla.Rows[0]["IdTurnoLocal"]);
            vlTurno.cedula = vlTabla.Rows[0]["Cedula"].ToString();
            return vlTurno;
        }
    }
}
