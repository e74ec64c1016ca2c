namespace IOTWebApp
{
    public partial class ActualizarGrado
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxId;
        protected global::System.Web.UI.WebControls.TextBox TextBoxNumeroGradoLocal;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNumeroGradoLocal;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorNumeroGradoLocal;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListTanque;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTanque;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListNivelPrecio;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorNivelPrecio;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListPosicion;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorPosicion;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
