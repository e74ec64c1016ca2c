namespace IOTWebApp
{
    public partial class InsertarCategoriaProductoCanastilla
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxNombreCategoria;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNombreCategoria;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
