namespace IOTWebApp
{
    public partial class MenuCanastilla
    {
        protected global::System.Web.UI.HtmlControls.HtmlAnchor DashBoardCanastilla;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor VentasCanastilla;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor AnularVentaCanastilla;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor ProductosCanastilla;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor SubirProductosCanastilla;
    }
}
