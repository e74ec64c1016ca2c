namespace IOTWebApp
{
    public partial class CuentasClienteEDS
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;

        protected global::System.Web.UI.WebControls.DropDownList DropDownListClienteEDS;

        protected global::System.Web.UI.WebControls.GridView GridViewCuentasClienteEDS;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
    }
}
