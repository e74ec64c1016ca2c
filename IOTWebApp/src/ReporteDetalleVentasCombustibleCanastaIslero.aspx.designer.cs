namespace IOTWebApp
{
    public partial class ReporteDetalleVentasCombustibleCanastaIslero
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaInicial;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaInicial;
        protected global::System.Web.UI.WebControls.Image ImageCalendarioFechaInicial;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFechaInicial;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorFechaInicial;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaFinal;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaFinal;
        protected global::System.Web.UI.WebControls.Image ImageCalendarioFechaFinal;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFechaFinal;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorFechaFinalFormato;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorFechaFinalValor;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListIslero;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorIslero;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConsultar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewerPrincipal;
    }
}
