namespace IOTWebApp
{
    public partial class Islas
    {
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonListIslas;
        protected global::System.Web.UI.WebControls.Button ButtonAbrirTurno;
        protected global::System.Web.UI.WebControls.GridView GridViewTurnosAbiertos;
    }
}
