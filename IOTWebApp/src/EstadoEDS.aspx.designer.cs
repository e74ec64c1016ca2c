namespace IOTWebApp
{
    public partial class EstadoEDS
    {
        protected global::System.Web.UI.WebControls.Label LabelFechaActualizacion;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonActualizar;
        protected global::System.Web.UI.WebControls.GridView GridViewPosiciones;
        protected global::System.Web.UI.WebControls.Label LabelMensajePosiciones;
        protected global::System.Web.UI.WebControls.GridView GridViewPreciosCombustible;
        protected global::System.Web.UI.WebControls.Label LabelMensajePreciosCombustible;
        protected global::System.Web.UI.WebControls.GridView GridViewTanquesCombustible;
        protected global::System.Web.UI.WebControls.Label LabelMensajeTanquesCombustible;
    }
}
