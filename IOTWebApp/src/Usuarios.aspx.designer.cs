namespace IOTWebApp
{
    public partial class Usuarios
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;
        protected global::System.Web.UI.WebControls.GridView GridViewUsuarios;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
    }
}
