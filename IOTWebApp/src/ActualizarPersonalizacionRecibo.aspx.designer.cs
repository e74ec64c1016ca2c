namespace IOTWebApp
{
    public partial class ActualizarPersonalizacionRecibo
    {
        protected global::System.Web.UI.WebControls.Label LabelMensajeEstadoPersonalizacionRecibo;
        protected global::System.Web.UI.WebControls.TextBox TextBoxEncabezado;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorEncabezado;
        protected global::System.Web.UI.WebControls.TextBox TextBoxPieDePagina;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorPieDePagina;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
