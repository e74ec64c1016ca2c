namespace IOTWebApp
{
    public partial class BodegaCanasta
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCambios;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
        protected global::System.Web.UI.WebControls.GridView GridViewBodegas;
    }
}
