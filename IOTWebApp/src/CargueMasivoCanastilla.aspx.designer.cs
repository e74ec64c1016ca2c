namespace IOTWebApp
{
    public partial class CargueMasivoCanastilla
    {
        protected global::System.Web.UI.WebControls.FileUpload FileUploadTablaAforo;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
