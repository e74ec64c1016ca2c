namespace IOTWebApp
{
    public partial class AnularFacturaElectronica
    {
        protected global::System.Web.UI.WebControls.TextBox txtFactura;
        protected global::System.Web.UI.WebControls.TextBox txtMotivo;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorDescripcionProducto;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
