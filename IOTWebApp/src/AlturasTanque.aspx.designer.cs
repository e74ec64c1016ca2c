namespace IOTWebApp
{
    public partial class AlturasTanque
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListTanque;
        protected global::System.Web.UI.WebControls.GridView GridViewAlturasTanque;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
    }
}
