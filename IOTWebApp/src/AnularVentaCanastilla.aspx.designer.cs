namespace IOTWebApp
{
    public partial class AnularVentaCanastilla
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaInicial;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaInicial;
        protected global::System.Web.UI.WebControls.Image ImageCalendarioFechaInicial;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaFinal;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaFinal;
        protected global::System.Web.UI.WebControls.Image ImageCalendarioFechaFinal;
        protected global::System.Web.UI.WebControls.LinkButton ButtonFecha;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonLimpiarFecha;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ErrorMsg;
        protected global::System.Web.UI.WebControls.TextBox TextBoxIdVentaCanasta;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorIdVentaCanasta;
        protected global::System.Web.UI.WebControls.TextBox TextBoxResponsable;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorResponsable;
        protected global::System.Web.UI.WebControls.TextBox TextBoxMotivo;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConsultar;
        protected global::System.Web.UI.WebControls.GridView GridViewVentasCanastilla;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonLimpiar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
