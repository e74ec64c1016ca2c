namespace IOTWebApp
{
    public partial class Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm formLogin;
        protected global::System.Web.UI.WebControls.Label LabelFecha;
        protected global::System.Web.UI.WebControls.TextBox TextBoxUsuario;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorUsuario;
        protected global::System.Web.UI.WebControls.TextBox TextBoxContrasena;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorContraseña;
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxRecordarme;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonIngresar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
