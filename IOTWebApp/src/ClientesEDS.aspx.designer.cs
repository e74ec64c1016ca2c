namespace IOTWebApp
{
    public partial class ClientesEDS
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFiltroNombre;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonFiltrar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonLimpiar;
        protected global::System.Web.UI.WebControls.GridView GridViewClientesEDS;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
    }
}
