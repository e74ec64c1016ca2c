namespace IOTWebApp
{
    public partial class PreciosProductoProgramados
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;

        protected global::System.Web.UI.WebControls.GridView GridViewPreciosProductoProgramados;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
    }
}
