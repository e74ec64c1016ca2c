namespace IOTWebApp
{
    public partial class ResolucionFacturacionCanasta
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;

        protected global::System.Web.UI.WebControls.GridView GridViewResolucionFacturacion;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
    }
}
