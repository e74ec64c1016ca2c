namespace IOTWebApp
{
    public partial class VentasRecuperadas
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxFecha;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConsultar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonActualizar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
        protected global::System.Web.UI.WebControls.GridView GridViewVentas;
    }
}
