namespace IOTWebApp
{
    public partial class ActualizarRolEstacion
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxNombreRol;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNombreRol;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;
        protected global::System.Web.UI.WebControls.TreeView TreeViewRoles;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
