/*
 * Reads and writes a station's tanks through TanqueDA: single-tank lookup, insert and update
 * guarded by a duplicate tank-number check, state change, and read lists of price levels, height
 * readings, movements and movement types. Duplicates are caught here with a separate count call
 * made before the write, and both writes report them as -1. Movements are only checked for
 * positive ids, and calibration rows only for a positive tank id and a non-empty row set. The
 * station-wide tank list is taken from EstacionBL rather than from TanqueDA.
 */
using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Tanques de la estacion. Codigos: id nuevo o filas (&gt;0), -1 numero de tanque repetido en la estacion.
    /// </summary>
    public class TanqueBL
    {
        public List<Tanque> TraerTanques(int pIdEstacion)
        {
            // Delegates entirely to EstacionBL.traerTanques, so any change to how the list is
            // built belongs there.
            return new EstacionBL().traerTanques(pIdEstacion);
        }

        /// <summary>El tanque con ese id; sin fila, un Tanque vacio.</summary>
        public Tanque TraerTanque(int pIdTanque)
        {
            Tanque vlTanque = new Tanque();
            DataTable vlTabla = new TanqueDA().TraerTanque(pIdTanque);
            // Only the first row is used; with none, the Tanque comes back as constructed.
            if (vlTabla.Rows.Count > 0)
            {
                DataRow vlRow = vlTabla.Rows[0];
                vlTanque.idTanque = Convert.ToInt32(vlRow["IdTanque"]);
                vlTanque.idEstacion = Convert.ToInt32(vlRow["IdEstacion"]);
                vlTanque.numeroTanqueLocal = Convert.ToInt32(vlRow["NumeroTanqueLocal"]);
                vlTanque.idProducto = Convert.ToInt32(vlRow["IdProducto"]);
                // Volume and height are held as double here, while the height readings and
                // movements below use decimal.
                vlTanque.volumenTanque = Convert.ToDouble(vlRow["VolumenTanque"]);
                vlTanque.alturaTanque = Convert.ToDouble(vlRow["AlturaTanque"]);
                vlTanque.activo = Convert.ToBoolean(vlRow["Activo"]);
            }
            return vlTanque;
        }

        public int InsertarTanque(Tanque pTanque)
        {
            TanqueDA vlTanqueDA = new TanqueDA();
            // Insert passes 0 as the last count argument, where update passes the tank's own id.
            // Any count above zero returns -1 before anything is written.
            if (vlTanqueDA.ContarNumeroTanque(pTanque.idEstacion, pTanque.numeroTanqueLocal, 0) > 0)
            {
                return -1;
            }
            return vlTanqueDA.InsertarTanque(pTanque.idEstacion, pTanque.numeroTanqueLocal, pTanque.idProducto, pTanque.volumenTanque, pTanque.alturaTanque, pTanque.activo);
        }

        public int ActualizarTanque(Tanque pTanque)
        {
            TanqueDA vlTanqueDA = new TanqueDA();
            if (vlTanqueDA.ContarNumeroTanque(pTanque.idEstacion, pTanque.numeroTanqueLocal, pTanque.idTanque) > 0)
            {
                return -1;
            }
            // The station id is not passed to the update, so this path cannot move a tank to
            // another station; the station id only takes part in the duplicate check above.
            return vlTanqueDA.ActualizarTanque(pTanque.idTanque, pTanque.numeroTanqueLocal, pTanque.idProducto, pTanque.volumenTanque, pTanque.alturaTanque, pTanque.activo);
        }

        public int cambiarEstadoTanque(int pIdTanque, bool pActivo)
        {
            // Passes the flag straight to TanqueDA with no existence check; the return value is
            // whatever TanqueDA reports.
            return new TanqueDA().cambiarEstadoTanque(pIdTanque, pActivo);
        }

        /// <summary>Niveles que tienen precio para el producto del tanque; nivelPrecioYPrecio = "nivel - precio".</summary>
        public List<NivelPrecio> traerNivelesPrecio(int pIdTanque)
        {
            List<NivelPrecio> vlLista = new List<NivelPrecio>();
            foreach (DataRow vlRow in new TanqueDA().traerNivelesPrecio(pIdTanque).Rows)
            {
                NivelPrecio vlNivel = new NivelPrecio();
                vlNivel.idNivelPrecio = Convert.ToInt32(vlRow["IdNivelPrecio"]);
                vlNivel.nivelPrecio = vlRow["NivelPrecio"].ToString();
                // The price is shown with up to two decimals and no trailing zeros in the current
                // culture. For example, under a culture using a decimal point, 9150.50 gives
                // 9150.5, 9150 gives 9150 and 9150.456 gives 9150.46.
                vlNivel.nivelPrecioYPrecio = vlNivel.nivelPrecio + " - " + Convert.ToDecimal(vlRow["Precio"]).ToString("0.##");
                vlLista.Add(vlNivel);
            }
            return vlLista;
        }

        /// <summary>Ultimas medidas de altura del tanque (manuales y de la consola), la mas reciente primero.</summary>
        public List<AlturaTanque> TraerUltimasAlturasTanque(int pIdTanque)
        {
            List<AlturaTanque> vlLista = new List<AlturaTanque>();
            foreach (DataRow vlRow in new TanqueDA().TraerUltimasAlturasTanque(pIdTanque).Rows)
            {
                AlturaTanque vlAltura = new AlturaTanque();
                vlAltura.IdAlturaTanque = Convert.ToInt32(vlRow["IdAlturaTanque"]);
                vlAltura.FechaMedicion = Convert.ToDateTime(vlRow["FechaMedicion"]);
                vlAltura.Altura = Convert.ToDecimal(vlRow["Altura"]);
                vlAltura.AlturaAgua = Convert.ToDecimal(vlRow["AlturaAgua"]);
                // ToString turns a DBNull user type into an empty string, while the numeric and
                // date columns throw on DBNull.
                vlAltura.TipoUsuario = vlRow["TipoUsuario"].ToString();
                vlLista.Add(vlAltura);
            }
            return vlLista;
        }

        /// <summary>Ultimos movimientos del tanque, el mas reciente primero.</summary>
        public List<MovimientoTanque> TraerUltimosMovimientosTanque(int pIdTanque)
        {
            List<MovimientoTanque> vlLista = new List<MovimientoTanque>();
            foreach (DataRow vlRow in new TanqueDA().TraerUltimosMovimientosTanque(pIdTanque).Rows)
            {
                MovimientoTanque vlMovimiento = new MovimientoTanque();
                vlMovimiento.IdMovimientoTanque = Convert.ToInt32(vlRow["IdMovimientoTanque"]);
                vlMovimiento.IdEstacion = Convert.ToInt32(vlRow["IdEstacion"]);
                vlMovimiento.IdTanque = Convert.ToInt32(vlRow["IdTanque"]);
                vlMovimiento.IdTipoMovimientoTanque = Convert.ToInt32(vlRow["IdTipoMovimientoTanque"]);
                vlMovimiento.tipoMovimientoTanque = vlRow["TipoMovimientoTanque"].ToString();
                // IdUsuario goes through Convert.ToInt32, so a NULL user in a movement row throws
                // InvalidCastException.
                vlMovimiento.IdUsuario = Convert.ToInt32(vlRow["IdUsuario"]);
                vlMovimiento.TipoUsuario = vlRow["TipoUsuario"].ToString();
                vlMovimiento.Volumen = Convert.ToDecimal(vlRow["Volumen"]);
                vlMovimiento.Comentario = vlRow["Comentario"].ToString();
                vlMovimiento.FechaMovimiento = Convert.ToDateTime(vlRow["FechaMovimiento"]);
                vlLista.Add(vlMovimiento);
            }
            return vlLista;
        }

        /// <summary>Id del movimiento nuevo; -1 sin tanque o sin tipo de movimiento.</summary>
        public int InsertarMovimientoTanque(MovimientoTanque pMovimiento)
        {
            // Only the tank and movement-type ids are checked; station, user, volume, comment and
            // date go to TanqueDA as given.
            if (pMovimiento.IdTanque <= 0 || pMovimiento.IdTipoMovimientoTanque <= 0)
            {
                return -1;
            }
            return new TanqueDA().InsertarMovimientoTanque(pMovimiento.IdEstacion, pMovimiento.IdTanque, pMovimiento.IdTipoMovimientoTanque,
                pMovimiento.IdUsuario, pMovimiento.TipoUsuario, pMovimiento.Volumen, pMovimiento.Comentario, pMovimiento.FechaMovimiento);
        }

        /// <summary>Tipos de movimiento que el usuario puede registrar.</summary>
        public List<TipoMovimientoTanque> TraerTiposMovimientoTanqueVisibles()
        {
            List<TipoMovimientoTanque> vlLista = new List<TipoMovimientoTanque>();
            foreach (DataRow vlRow in new TanqueDA().TraerTiposMovimientoTanqueVisibles().Rows)
            {
                vlLista.Add(new TipoMovimientoTanque { IdTipoMovimientoTanque = Convert.ToInt32(vlRow["IdTipoMovimientoTanque"]), tipoMovimientoTanque = vlRow["TipoMovimientoTanque"].ToString() });
            }
            return vlLista;
        }

        /// <summary>
        /// Reemplaza la tabla de aforo del tanque por las filas (IdTanque, Altura, Volumen, FechaIngreso).
        /// False sin tanque o sin filas.
        /// </summary>
        public bool InsertarAforoTanque(int pIdTanque, DataTable pTablaAforo)
        {
            // A null table throws NullReferenceException at the row count rather than returning
            // false.
            if (pIdTanque <= 0 || pTablaAforo.Rows.Count == 0)
            {
                return false;
            }
            // Success requires the count TanqueDA returns to reach the number of rows sent; for
            // example, sending 120 rows with 119 reported gives false.
            return new TanqueDA().InsertarAforoTanque(pIdTanque, pTablaAforo) >= pTablaAforo.Rows.Count;
        }
    }
}
