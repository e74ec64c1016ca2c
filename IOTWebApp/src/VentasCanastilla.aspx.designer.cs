namespace IOTWebApp
{
    public partial class VentasCanastilla
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxRecibo;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConsultarPorRecibo;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFecha;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConsultarPorFecha;
        protected global::System.Web.UI.WebControls.CheckBoxList IslasList;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaInicial;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaFinal;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConsultar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonActualizar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonLimpiar;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ErrorMsg;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
        protected global::System.Web.UI.WebControls.GridView GridViewVentasCanastilla;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
    }
}
