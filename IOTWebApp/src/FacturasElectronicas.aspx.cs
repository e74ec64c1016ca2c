using Entidades;
using IOTControl;

namespace IOTWebApp
{
    /// <summary>
    /// Facturas de las resoluciones electronicas y de contingencia de la estacion; la elegida queda en la
    /// sesion para AnularFacturaElectronica.aspx.
    /// </summary>
    public class FacturasElectronicas : Facturas
    {
        protected override bool EsResolucionDeLaLista(ResolucionFacturacion pResolucion)
        {
            return pResolucion.TipoFactura == "Facturacion Electronica" || pResolucion.TipoFactura == "Facturacion Contingencia";
        }

        protected override object TraerFacturas(int pIdResolucion, int pFactura)
        {
            return new ResolucionFacturacionElectronicaBL().TraerFacturas(pIdResolucion, pFactura);
        }

        protected override string PaginaAnular
        {
            get { return "AnularFacturaElectronica.aspx"; }
        }
    }
}
