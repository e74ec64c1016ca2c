namespace IOTWebApp
{
    public partial class ActualizarClienteEDS
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxId;
        protected global::System.Web.UI.WebControls.TextBox TextBoxNombre;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNombre;
        protected global::System.Web.UI.WebControls.TextBox TextBoxNIT;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNIT;
        protected global::System.Web.UI.WebControls.TextBox TextBoxDireccion;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorDireccion;
        protected global::System.Web.UI.WebControls.TextBox TextBoxTelefono;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorTelefono;
        protected global::System.Web.UI.WebControls.TextBox TextBoxContacto;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorContacto;
        protected global::System.Web.UI.WebControls.TextBox TextBoxEmail;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorEmail;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidatorEmail;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListDescuentoClienteEDS;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorDescuentoClienteEDS;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
