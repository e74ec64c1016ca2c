namespace IOTWebApp
{
    public partial class AutorizarVenta
    {
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonListPosicion;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorPosicion;
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonListProducto;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorProducto;
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonListTipoPreset;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorTipoPreset;
        protected global::System.Web.UI.WebControls.TextBox TextBoxValor;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorValor;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorValor;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
