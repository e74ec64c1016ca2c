namespace IOTWebApp
{
    public partial class UsuariosPropietarioFlota
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;

        protected global::System.Web.UI.WebControls.DropDownList DropDownListClienteEDS;

        protected global::System.Web.UI.WebControls.GridView GridViewUsuariosPropietarioFlota;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
    }
}
