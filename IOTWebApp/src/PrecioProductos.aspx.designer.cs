namespace IOTWebApp
{
    public partial class PrecioProductos
    {
        protected global::System.Web.UI.WebControls.GridView GridViewPrecioProducto;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
    }
}
