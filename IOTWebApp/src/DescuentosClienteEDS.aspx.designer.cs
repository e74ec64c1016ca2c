namespace IOTWebApp
{
    public partial class DescuentosClienteEDS
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;
        protected global::AjaxControlToolkit.ComboBox ComboBoxClienteEDS;
        protected global::System.Web.UI.WebControls.GridView GridViewDescuentosClienteEDS;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
    }
}
