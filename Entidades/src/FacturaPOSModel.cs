namespace Entidades
{
    /// <summary>Factura de una resolucion POS.</summary>
    public class FacturaPOSModel : FacturaVentaModel
    {
    }
}
