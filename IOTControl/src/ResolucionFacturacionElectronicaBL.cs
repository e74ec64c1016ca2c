using Entidades;
using System.Collections.Generic;

namespace IOTControl
{
    /// <summary>
    /// Facturas de las resoluciones de facturacion electronica (y de contingencia) de la estacion.
    /// </summary>
    public class ResolucionFacturacionElectronicaBL
    {
        /// <summary>Facturas de la resolucion, la mas reciente primero; pFactura -1 = todas.</summary>
        public List<FacturaVentaElectronica> TraerFacturas(int pIdResolucion, int pFactura)
        {
            return ResolucionFacturacionBL.LeerFacturas<FacturaVentaElectronica>(pIdResolucion, pFactura);
        }

        /// <summary>La factura; si no existe, una factura vacia (no anulada).</summary>
        public FacturaVentaElectronica traerFactura(int pIdResolucion, int pFactura)
        {
            List<FacturaVentaElectronica> vlFacturas = TraerFacturas(pIdResolucion, pFactura);
            return vlFacturas.Count > 0 ? vlFacturas[0] : new FacturaVentaElectronica();
        }

        /// <summary>Anula la factura con su motivo (obligatorio); false si no existe, ya esta anulada o no hay motivo.</summary>
        public bool anularFactura(int pIdResolucion, int pFactura, string pMotivo, int pIdUsuario)
        {
            return new ResolucionFacturacionBL().anularFactura(pIdResolucion, pFactura, pMotivo, pIdUsuario);
        }
    }
}
