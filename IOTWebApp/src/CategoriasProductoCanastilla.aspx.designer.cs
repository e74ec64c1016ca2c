namespace IOTWebApp
{
    public partial class CategoriasProductoCanastilla
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFiltroNombreCategoria;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonFiltrar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonLimpiar;
        protected global::System.Web.UI.WebControls.GridView GridViewCategoriasProductoCanastilla;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
    }
}
