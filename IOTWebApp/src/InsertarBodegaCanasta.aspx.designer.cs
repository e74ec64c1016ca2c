namespace IOTWebApp
{
    public partial class InsertarBodegaCanasta
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxNombre;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListIsla;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
