using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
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

        /// <summary>Turnos sin cerrar del islero.</summary>
        public List<Turno> traerTurnosAbiertos(int pIdIslero)
        {
            List<Turno> vlTurnos = new List<Turno>();
            foreach (DataRow vlRow in new TurnoDA().traerTurnosAbiertos(pIdIslero).Rows)
            {
                Turno vlTurno = new Turno();
                vlTurno.idTurno = Convert.ToInt32(vlRow["IdTurno"]);
                vlTurno.idTurnoLocal = Convert.ToInt32(vlRow["IdTurnoLocal"]);
                vlTurno.idIslero = Convert.ToInt32(vlRow["IdIslero"]);
                vlTurno.numeroIslaLocal = Convert.ToInt32(vlRow["NumeroIslaLocal"]);
                vlTurno.fechaApertura = Convert.ToDateTime(vlRow["FechaApertura"]);
                vlTurnos.Add(vlTurno);
            }
            return vlTurnos;
        }

        /// <summary>1 abierto; 0 si la isla ya tiene un turno abierto.</summary>
        public int abrirTurno(MensajeAbrirTurno pMensajeAbrirTurno)
        {
            return new TurnoDA().abrirTurno(pMensajeAbrirTurno.idIslero, pMensajeAbrirTurno.idIsla);
        }

        /// <summary>1 cerrado; 0 si el turno no existe o ya estaba cerrado.</summary>
        public int cerrarTurno(int pIdTurno)
        {
            return new TurnoDA().cerrarTurno(pIdTurno);
        }

        /// <summary>Dispensadores de las islas donde el islero tiene turno abierto.</summary>
        public List<Dispensador> traerDispensadoresTurno(int pIdIslero)
        {
            List<Dispensador> vlDispensadores = new List<Dispensador>();
            foreach (DataRow vlRow in new TurnoDA().traerDispensadoresTurno(pIdIslero).Rows)
            {
                Dispensador vlDispensador = new Dispensador();
                vlDispensador.idDispensador = vlRow["IdDispensador"].ToString();
                vlDispensador.numeroDispensadorLocal = Convert.ToInt32(vlRow["NumeroDispensadorLocal"]);
                vlDispensadores.Add(vlDispensador);
            }
            return vlDispensadores;
        }
    }
}
