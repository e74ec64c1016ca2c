/*
 * Checks and stores happy-hour windows for a product price through HoraFelizDA, reads them back,
 * and deletes them by id. On insert, the start and end text is parsed into TimeSpan values and the
 * window is rejected with 0 unless both parse and the end is strictly later than the start. On
 * read, hours come back as two-digit text, so the format can differ from the form that was sent
 * in.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Horas felices de un precio de producto. Horas "H:m" (sin ceros a la izquierda). Codigos: id o filas (&gt;0), 0 error.
    /// </summary>
    public class HoraFelizBL
    {
        /// <summary>0 si alguna hora no es valida o la final no es mayor que la inicial.</summary>
        public int InsertarHoraFeliz(int pIdPrecioProducto, HoraFeliz pHoraFeliz)
        {
            TimeSpan vlHoraInicial;
            TimeSpan vlHoraFinal;
            // Negative starts are refused. For example, "8:00" to "12:30" passes, while "22:00" to
            // "2:00" returns 0, so a window cannot cross midnight. TryParse also accepts a bare
            // "8", which it reads as eight days.
            if (!TimeSpan.TryParse(pHoraFeliz.horaInicial, out vlHoraInicial) || !TimeSpan.TryParse(pHoraFeliz.horaFinal, out vlHoraFinal)
                || vlHoraInicial < TimeSpan.Zero || vlHoraFinal <= vlHoraInicial)
            {
                return 0;
            }
            return new HoraFelizDA().InsertarHoraFeliz(pIdPrecioProducto, pHoraFeliz.domingo, pHoraFeliz.lunes, pHoraFeliz.martes, pHoraFeliz.miercoles,
                pHoraFeliz.jueves, pHoraFeliz.viernes, pHoraFeliz.sabado, vlHoraInicial, vlHoraFinal, pHoraFeliz.precio);
        }

        public List<HoraFeliz> TraerHoraFelizPorIdPrecioProducto(int pIdPrecioProducto)
        {
            List<HoraFeliz> vlLista = new List<HoraFeliz>();
            foreach (DataRow vlRow in new HoraFelizDA().TraerHoraFelizPorIdPrecioProducto(pIdPrecioProducto).Rows)
            {
                HoraFeliz vlHoraFeliz = new HoraFeliz();
                vlHoraFeliz.idHoraFeliz = Convert.ToInt32(vlRow["IdHoraFeliz"]);
                vlHoraFeliz.domingo = Convert.ToBoolean(vlRow["Domingo"]);
                vlHoraFeliz.lunes = Convert.ToBoolean(vlRow["Lunes"]);
                vlHoraFeliz.martes = Convert.ToBoolean(vlRow["Martes"]);
                vlHoraFeliz.miercoles = Convert.ToBoolean(vlRow["Miercoles"]);
                vlHoraFeliz.jueves = Convert.ToBoolean(vlRow["Jueves"]);
                vlHoraFeliz.viernes = Convert.ToBoolean(vlRow["Viernes"]);
                vlHoraFeliz.sabado = Convert.ToBoolean(vlRow["Sabado"]);
                // hh pads to two digits, so a stored 8:05 reads back as "08:05" and not "8:5".
                vlHoraFeliz.horaInicial = ((TimeSpan)vlRow["HoraInicial"]).ToString(@"hh\:mm");
                vlHoraFeliz.horaFinal = ((TimeSpan)vlRow["HoraFinal"]).ToString(@"hh\:mm");
                vlHoraFeliz.precio = Convert.ToDecimal(vlRow["Precio"]);
                vlLista.Add(vlHoraFeliz);
            }
            return vlLista;
        }

        public int EliminarHoraFeliz(int pIdHoraFeliz)
        {
            // HoraFelizDA's result is passed through unchanged.
            return new HoraFelizDA().EliminarHoraFeliz(pIdHoraFeliz);
        }
    }
}
