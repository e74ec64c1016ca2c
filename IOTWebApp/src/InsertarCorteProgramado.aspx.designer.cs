namespace IOTWebApp
{
    public partial class InsertarCorteProgramado
    {
        protected global::System.Web.UI.WebControls.DropDownList DropDownListDia;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorDia;
        protected global::System.Web.UI.WebControls.Label LabelHora;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListHora;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorHora;
        protected global::System.Web.UI.WebControls.Label LabelMinutos;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListMinuto;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorMinuto;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
