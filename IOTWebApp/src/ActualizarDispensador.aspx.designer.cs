namespace IOTWebApp
{
    public partial class ActualizarDispensador
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxIdDispensador;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorIdDispensador;
        protected global::System.Web.UI.WebControls.TextBox TextBoxNumeroDispensadorLocal;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNumeroDispensadorLocal;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorNumeroDispensadorLocal;
        protected global::System.Web.UI.WebControls.TextBox TextBoxMarca;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorMarca;
        protected global::System.Web.UI.WebControls.TextBox TextBoxModelo;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorModelo;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListIsla;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorIsla;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxPPUx10;
        protected global::System.Web.UI.WebControls.TextBox TextBoxProximoServicio;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorProximoServicio;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorProximoServicio;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
