namespace IOTWebApp
{
    public partial class InsertarSaldoCuentaClienteEDS
    {
        protected global::System.Web.UI.WebControls.DropDownList DropDownListClienteEDS;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListCuentaClienteEDS;
        protected global::System.Web.UI.WebControls.TextBox TextBoxSaldoActual;
        protected global::System.Web.UI.WebControls.TextBox TextBoxAdicionSaldo;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorAdicionSaldo;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorAdicionSaldo;
        protected global::System.Web.UI.WebControls.TextBox TextBoxObservacion;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorObservacion;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
