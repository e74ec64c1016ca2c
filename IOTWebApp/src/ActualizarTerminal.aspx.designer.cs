namespace IOTWebApp
{
    public partial class ActualizarTerminal
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxNumeroTerminalLocal;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNumeroTerminalLocal;
        protected global::System.Web.UI.WebControls.TextBox TextBoxImei;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorImei;
        protected global::System.Web.UI.WebControls.TextBox TextBoxTipo;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorTipo;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListImprimir;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorImprimir;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListLectorBanda;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorLectorBanda;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
