namespace IOTWebApp
{
    public partial class ProductosBodega
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;

        protected global::System.Web.UI.WebControls.Label LabelMensaje;

        protected global::System.Web.UI.WebControls.GridView GridViewProductos;
    }
}
