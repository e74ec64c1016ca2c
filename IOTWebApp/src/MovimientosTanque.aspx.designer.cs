namespace IOTWebApp
{
    public partial class MovimientosTanque
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;

        protected global::System.Web.UI.WebControls.DropDownList DropDownListTanque;

        protected global::System.Web.UI.WebControls.GridView GridViewMovimientosTanque;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
    }
}
