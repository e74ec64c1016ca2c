namespace Entidades
{
    /// <summary>Factura de una resolucion de facturacion electronica.</summary>
    public class FacturaVentaElectronica : FacturaVentaModel
    {
    }
}
