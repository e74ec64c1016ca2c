/*
 * Stores and reads the happy-hour windows of one product price, each row holding seven day flags,
 * a start and end time and the price. Rows are added with their new id returned, listed per
 * product price and deleted by id; nothing here changes a row in place.
 */
using System;
using System.Data;

namespace IOTData
{
    /// <summary>
    /// Horas felices de un precio de producto (tabla HoraFeliz): dias de la semana, hora inicial y final, precio.
    /// </summary>
    public class HoraFelizDA
    {
        /// <summary>Id de la hora feliz nueva.</summary>
        public int InsertarHoraFeliz(int pIdPrecioProducto, bool pDomingo, bool pLunes, bool pMartes, bool pMiercoles, bool pJueves, bool pViernes,
            bool pSabado, TimeSpan pHoraInicial, TimeSpan pHoraFinal, decimal pPrecio)
        {
            // Two statements share one command: the INSERT, then SELECT LAST_INSERT_ID(), whose
            // single value Escalar returns and Convert.ToInt32 turns into the new IdHoraFeliz.
            string sql = "INSERT INTO HoraFeliz (IdPrecioProducto, Domingo, Lunes, Martes, Miercoles, Jueves, Viernes, Sabado, HoraInicial, HoraFinal, Precio) "
                + "VALUES (@idPrecioProducto, @domingo, @lunes, @martes, @miercoles, @jueves, @viernes, @sabado, @horaInicial, @horaFinal, @precio); "
                + "SELECT LAST_INSERT_ID();";
            return Convert.ToInt32(Conexion.Escalar(sql, "@idPrecioProducto", pIdPrecioProducto, "@domingo", pDomingo, "@lunes", pLunes, "@martes", pMartes,
                "@miercoles", pMiercoles, "@jueves", pJueves, "@viernes", pViernes, "@sabado", pSabado, "@horaInicial", pHoraInicial,
                "@horaFinal", pHoraFinal, "@precio", pPrecio));
        }

        public DataTable TraerHoraFelizPorIdPrecioProducto(int pIdPrecioProducto)
        {
            // Ordered by start time, with IdHoraFeliz breaking ties, so windows that start at the
            // same time keep a stable order.
            string sql = "SELECT IdHoraFeliz, Domingo, Lunes, Martes, Miercoles, Jueves, Viernes, Sabado, HoraInicial, HoraFinal, Precio "
                + "FROM HoraFeliz WHERE IdPrecioProducto = @idPrecioProducto ORDER BY HoraInicial, IdHoraFeliz";
            return Conexion.TraerTabla(sql, "@idPrecioProducto", pIdPrecioProducto);
        }

        public int EliminarHoraFeliz(int pIdHoraFeliz)
        {
            // Hard delete; returns the rows removed, 0 when no row has that id.
            return Conexion.Ejecutar("DELETE FROM HoraFeliz WHERE IdHoraFeliz = @idHoraFeliz", "@idHoraFeliz", pIdHoraFeliz);
        }
    }
}
