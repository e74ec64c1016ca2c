using System;

namespace Entidades
{
    /// <summary>
    /// Pago aprobado con datafono Credibanco de una venta, para la grilla de transacciones.
    /// Estado: APROBADA, PROCESO (marcada para anular) o ANULADA.
    /// </summary>
    public class LogTransaccionCredibancoModelGV
    {
        public int IdVenta { get; set; }
        public int IdVentaLocal { get; set; }
        public DateTime Fecha { get; set; }
        public decimal Valor { get; set; }
        public string Franquicia { get; set; }
        public string UltimosDigitosTarjeta { get; set; }
        public string CodigoAutorizacion { get; set; }
        public string Referencia { get; set; }
        public string Estado { get; set; }
    }
}
