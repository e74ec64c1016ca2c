namespace IOTWebApp
{
    public partial class ActualizarPosicion
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxId;
        protected global::System.Web.UI.WebControls.TextBox TextBoxNumeroPosicionLocal;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNumeroPosicionLocal;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorNumeroPosicionLocal;
        protected global::System.Web.UI.WebControls.TextBox TextBoxNumeroGrados;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNumeroGrados;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorNumeroGrados;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListDispensador;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorDispensador;
        protected global::System.Web.UI.WebControls.TextBox TextBoxNoImpresora;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNoImpresora;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorNoImpresora;
        protected global::System.Web.UI.WebControls.TextBox TextBoxNoIbutton;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNoIbutton;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorNoIbutton;
        protected global::System.Web.UI.WebControls.TextBox TextBoxNoTag;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNoTag;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorNoTag;
        protected global::System.Web.UI.WebControls.TextBox TextBoxNoBanda;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNoBanda;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorNoBanda;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
