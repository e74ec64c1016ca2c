namespace IOTWebApp
{
    public partial class InsertarMovimientoTanque
    {
        protected global::System.Web.UI.WebControls.DropDownList DropDownListTanque;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTanque;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListTipoMovimiento;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTipoMovimiento;
        protected global::System.Web.UI.WebControls.TextBox TextBoxVolumen;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorVolumen;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorVolumen;
        protected global::System.Web.UI.WebControls.TextBox TextBoxComentario;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorAltura;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
