namespace IOTWebApp
{
    public partial class ReporteCorte
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxFecha;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFecha;
        protected global::System.Web.UI.WebControls.Image ImageCalendarioFecha;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFecha;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorFecha;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListCorte;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorCorte;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConsultar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewerPrincipal;
    }
}
