using Entidades;
using IOTData;
using System;
using System.Collections.Generic;
using System.Data;

namespace IOTControl
{
    /// <summary>
    /// Transacciones con datafono Credibanco de la estacion y su solicitud de anulacion.
    /// </summary>
    public class LogTransaccionCredibancoBL
    {
        public List<LogTransaccionCredibancoModelGV> traerTransacciones(int pIdEstacion)
        {
            List<LogTransaccionCredibancoModelGV> vlTransacciones = new List<LogTransaccionCredibancoModelGV>();
            foreach (DataRow vlRow in new LogTransaccionCredibancoDA().traerTransacciones(pIdEstacion).Rows)
            {
                vlTransacciones.Add(new LogTransaccionCredibancoModelGV
                {
                    IdVenta = Convert.ToInt32(vlRow["IdVenta"]),
                    IdVentaLocal = Convert.ToInt32(vlRow["IdVentaLocal"]),
                    Fecha = Convert.ToDateTime(vlRow["Fecha"]),
                    Valor = Convert.ToDecimal(vlRow["Valor"]),
                    Franquicia = Convert.ToString(vlRow["Franquicia"]),
                    UltimosDigitosTarjeta = Convert.ToString(vlRow["UltimosDigitosTarjeta"]),
                    CodigoAutorizacion = Convert.ToString(vlRow["CodigoAutorizacion"]),
                    Referencia = Convert.ToString(vlRow["Referencia"]),
                    Estado = Convert.ToString(vlRow["Estado"])
                });
            }
            return vlTransacciones;
        }

        /// <summary>
        /// Solicita anular en el datafono el pago aprobado de la venta pIdVenta (texto) de la estacion: la
        /// venta queda marcada para anulacion (VentaBL.AnularPagoRedBancaria). False si no es una
        /// transaccion aprobada de la estacion.
        /// </summary>
        public bool anularLogTransacciones(int pIdEstacion, string pIdVenta)
        {
            int vlIdVenta;
            if (!int.TryParse(pIdVenta, out vlIdVenta))
                return false;
            foreach (LogTransaccionCredibancoModelGV vlTransaccion in traerTransacciones(pIdEstacion))
            {
                if (vlTransaccion.IdVenta == vlIdVenta && vlTransaccion.Estado == "APROBADA")
                    return new VentaBL().AnularPagoRedBancaria(vlIdVenta);
            }
            return false;
        }
    }
}
