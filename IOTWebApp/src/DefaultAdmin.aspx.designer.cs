namespace IOTWebApp
{
    public partial class DefaultAdmin
    {
        protected global::System.Web.UI.WebControls.Menu MenuAdmin;
    }
}
