namespace IOTWebApp
{
    public partial class AsignarBodegaProducto
    {
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAplicar;
        protected global::System.Web.UI.WebControls.GridView gvBodegas;
    }
}
