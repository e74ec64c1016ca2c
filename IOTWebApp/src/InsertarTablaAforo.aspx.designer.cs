namespace IOTWebApp
{
    public partial class InsertarTablaAforo
    {
        protected global::System.Web.UI.WebControls.DropDownList DropDownListTanque;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTanque;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListTipoOperacion;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTipoOperacion;
        protected global::System.Web.UI.WebControls.TextBox TextBoxTablaAforo;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorTablaAforo;
        protected global::System.Web.UI.WebControls.FileUpload FileUploadTablaAforo;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
