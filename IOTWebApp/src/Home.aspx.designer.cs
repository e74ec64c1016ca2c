namespace IOTWebApp
{
    public partial class Home
    {
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
