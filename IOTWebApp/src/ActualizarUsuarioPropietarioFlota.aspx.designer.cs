namespace IOTWebApp
{
    public partial class ActualizarUsuarioPropietarioFlota
    {
        protected global::System.Web.UI.WebControls.Label LabelIdClienteEDS;
        protected global::System.Web.UI.WebControls.TextBox TextBoxNombre;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNombre;
        protected global::System.Web.UI.WebControls.TextBox TextBoxApellido;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorApellido;
        protected global::System.Web.UI.WebControls.TextBox TextBoxUsuario;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorUsuario;
        protected global::System.Web.UI.WebControls.TextBox TextBoxClave;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorClave;
        protected global::System.Web.UI.WebControls.TextBox TextBoxConfirmacionClave;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorConfirmacionClave;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorClave;
        protected global::System.Web.UI.WebControls.TextBox TextBoxEmail;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorEmail;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidatorEmail;
        protected global::System.Web.UI.WebControls.TextBox TextBoxDireccion;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorDireccion;
        protected global::System.Web.UI.WebControls.TextBox TextBoxTelefono;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorTelefono;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListRolUsuario;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorRolUsuario;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
