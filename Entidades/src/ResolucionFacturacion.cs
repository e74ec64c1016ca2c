/*
 * Data holder for a station's billing resolution: document number, prefix, validity dates, numeric
 * invoice range, active flag and alert thresholds in days and in invoices.
 */
using System;

namespace Entidades
{
    public class ResolucionFacturacion
    {
        public int IdResolucionFacturacion { get; set; }
        public int IdEstacion { get; set; }
        public string NumeroDocumento { get; set; }
        public string Prefijo { get; set; }
        public DateTime FechaInicio { get; set; }
        public DateTime FechaFin { get; set; }
        /// <summary>
        /// RangoInicial and RangoFinal are int, so invoice numbers must fit in Int32.
        /// </summary>
        public int RangoInicial { get; set; }
        public int RangoFinal { get; set; }
        public bool Activa { get; set; }
        public int DiasAlerta { get; set; }
        public int FacturasAlerta { get; set; }
        public string ClaveTecnica { get; set; }
        public string TipoResolucion { get; set; }
        public string TipoFactura { get; set; }
    }
}
