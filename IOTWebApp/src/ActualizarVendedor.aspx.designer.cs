namespace IOTWebApp
{
    public partial class ActualizarVendedor
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxId;
        protected global::System.Web.UI.WebControls.TextBox TextBoxCedula;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorCedula;
        protected global::System.Web.UI.WebControls.TextBox TextBoxNombres;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNombres;
        protected global::System.Web.UI.WebControls.TextBox TextBoxApellidos;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorApellidos;
        protected global::System.Web.UI.WebControls.TextBox TextBoxClave;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorClave;
        protected global::System.Web.UI.WebControls.TextBox TextBoxConfirmacionClave;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorConfirmacionClave;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorClave;
        protected global::System.Web.UI.WebControls.TextBox TextBoxDireccion;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorDireccion;
        protected global::System.Web.UI.WebControls.TextBox TextBoxTelefono;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorTelefono;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListEsAdmin;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorEsAdmin;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
