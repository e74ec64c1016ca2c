namespace IOTWebApp
{
    public partial class Vendedores
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;

        protected global::System.Web.UI.WebControls.GridView GridViewIsleros;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
    }
}
