namespace IOTWebApp
{
    public partial class IngresoIslero
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxCedula;
        protected global::System.Web.UI.WebControls.TextBox TextBoxClave;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonIngresar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
