namespace IOTWebApp
{
    public partial class VentaCanastilla
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxId;
        protected global::System.Web.UI.WebControls.TextBox TextBoxRecibo;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFecha;
        protected global::System.Web.UI.WebControls.TextBox TextBoxValorBruto;
        protected global::System.Web.UI.WebControls.TextBox TextBoxDescuento;
        protected global::System.Web.UI.WebControls.TextBox TextBoxImpuesto;
        protected global::System.Web.UI.WebControls.TextBox TextBoxValorNeto;
        protected global::System.Web.UI.WebControls.TextBox TextBoxIdentificacion;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonActualizarIdentificacion;
        protected global::System.Web.UI.WebControls.TextBox TextBoxCliente;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonActualizarCliente;
        protected global::System.Web.UI.WebControls.TextBox TextBoxIslero;
        protected global::System.Web.UI.WebControls.TextBox TextBoxAnulada;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaAnulada;
        protected global::System.Web.UI.WebControls.TextBox TextBoxResponsable;
        protected global::System.Web.UI.WebControls.TextBox TextBoxMotivo;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
        protected global::System.Web.UI.WebControls.GridView GridViewDetallesVentaCanastilla;
        protected global::System.Web.UI.WebControls.GridView GridViewPagosVentaCanastilla;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCopiaRecibo;
    }
}
