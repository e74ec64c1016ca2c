namespace IOTWebApp
{
    public partial class CortesProgramados
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;

        protected global::System.Web.UI.WebControls.GridView GridViewCortesProgramados;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
    }
}
