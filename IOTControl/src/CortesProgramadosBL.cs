/*
 * Checks each programmed cut for a valid day and hour, looks for a duplicate day and hour at the
 * station, then hands it to CortesProgramadosDA; stored cuts come back with the hour as two-digit
 * text. Insert and update share the same validation and duplicate count, and the update passes its
 * own id so the record is not counted against itself.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Cortes programados de la estacion: dia (0 = domingo ... 6 = sabado) y hora "H:m".
    /// Codigos: id nuevo o filas (&gt;0), 0 sin cambios, -1 dia y hora repetidos en la estacion o datos no validos.
    /// </summary>
    public class CortesProgramadosBL
    {
        public List<CortesProgramadosEstacion> TraerCortesProgramadosEstacion(int pIdEstacion)
        {
            List<CortesProgramadosEstacion> vlLista = new List<CortesProgramadosEstacion>();
            foreach (DataRow vlRow in new CortesProgramadosDA().TraerCortesProgramadosEstacion(pIdEstacion).Rows)
            {
                vlLista.Add(LeerCorte(vlRow));
            }
            return vlLista;
        }

        /// <summary>El corte con ese id; sin fila, un corte vacio.</summary>
        public CortesProgramadosEstacion TraerCorteProgramado(int pIdCorteProgramado)
        {
            DataTable vlTabla = new CortesProgramadosDA().TraerCorteProgramado(pIdCorteProgramado);
            // An empty cut gets Hora "0:0", which Valido accepts.
            return vlTabla.Rows.Count > 0 ? LeerCorte(vlTabla.Rows[0]) : new CortesProgramadosEstacion { Hora = "0:0" };
        }

        public int InsertarCorteProgramado(CortesProgramadosEstacion pCorte)
        {
            TimeSpan vlHora;
            CortesProgramadosDA vlCortesDA = new CortesProgramadosDA();
            // The id 0 is passed as the record to leave out, so any stored cut at the station with
            // the same day and hour blocks the insert.
            if (!Valido(pCorte, out vlHora) || vlCortesDA.ContarCorteProgramado(pCorte.idEstacion, pCorte.Dia, vlHora, 0) > 0)
            {
                return -1;
            }
            return vlCortesDA.InsertarCorteProgramado(pCorte.idEstacion, pCorte.Dia, vlHora);
        }

        public int ActualizarCorteProgramado(CortesProgramadosEstacion pCorte)
        {
            TimeSpan vlHora;
            CortesProgramadosDA vlCortesDA = new CortesProgramadosDA();
            // The update sends no station id to the data layer, so the duplicate check relies on
            // pCorte.idEstacion as given.
            if (!Valido(pCorte, out vlHora) || vlCortesDA.ContarCorteProgramado(pCorte.idEstacion, pCorte.Dia, vlHora, pCorte.idCorteProgramado) > 0)
            {
                return -1;
            }
            return vlCortesDA.ActualizarCorteProgramado(pCorte.idCorteProgramado, pCorte.Dia, vlHora);
        }

        private static bool Valido(CortesProgramadosEstacion pCorte, out TimeSpan pHora)
        {
            // TryParse takes text such as "6:30". "1.06:00" parses as one day and six hours and
            // fails the Days check, and "-1:00" fails the zero check, so only times within a
            // single day pass.
            return TimeSpan.TryParse(pCorte.Hora, out pHora) && pHora >= TimeSpan.Zero && pHora.Days == 0 && pCorte.Dia >= 0 && pCorte.Dia <= 6;
        }

        private static CortesProgramadosEstacion LeerCorte(DataRow pRow)
        {
            CortesProgramadosEstacion vlCorte = new CortesProgramadosEstacion();
            vlCorte.idCorteProgramado = Convert.ToInt32(pRow["IdCorteProgramado"]);
            vlCorte.idEstacion = Convert.ToInt32(pRow["IdEstacion"]);
            vlCorte.Dia = Convert.ToInt32(pRow["Dia"]);
            // The column is unboxed directly as TimeSpan, so it must be non-null, and is formatted
            // with two-digit hours and minutes: 6:5 reads back as "06:05".
            vlCorte.Hora = ((TimeSpan)pRow["Hora"]).ToString(@"hh\:mm");
            vlCorte.Sincronizado = Convert.ToInt32(pRow["Sincronizado"]);
            return vlCorte;
        }
    }
}
