namespace IOTWebApp
{
    public partial class ActualizarTanque
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxId;
        protected global::System.Web.UI.WebControls.TextBox TextBoxNumeroTanqueLocal;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNumeroTanqueLocal;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorNumeroTanqueLocal;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListProducto;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorProducto;
        protected global::System.Web.UI.WebControls.TextBox TextBoxAlturaTanque;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorAlturaTanque;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorAlturaTanque;
        protected global::System.Web.UI.WebControls.TextBox TextBoxVolumenTanque;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorVolumenTanque;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorVolumenTanque;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
