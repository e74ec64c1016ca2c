namespace IOTWebApp
{
    public partial class InsertarAlturaTanque
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaMedicion;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListTanque;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTanque;
        protected global::System.Web.UI.WebControls.TextBox TextBoxAltura;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorAltura;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorAltura;
        protected global::System.Web.UI.WebControls.TextBox TextBoxAlturaAgua;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorAlturaAgua;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorAlturaAgua;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
