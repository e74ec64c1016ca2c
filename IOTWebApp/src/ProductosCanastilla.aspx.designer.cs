namespace IOTWebApp
{
    public partial class ProductosCanastilla
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;
        protected global::AjaxControlToolkit.ComboBox ComboBoxCategoriaProductoCanastilla;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFiltroNombre;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonFiltrar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonLimpiar;
        protected global::System.Web.UI.WebControls.GridView GridViewProductosCanastilla;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
    }
}
