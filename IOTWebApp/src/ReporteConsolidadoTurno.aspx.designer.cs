namespace IOTWebApp
{
    public partial class ReporteConsolidadoTurno
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxFecha;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaInicial;
        protected global::System.Web.UI.WebControls.Image ImageCalendarioFecha;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFecha;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorLatitud;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonObtenerTurnos;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListTurno;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTurno;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConsultar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewerPrincipal;
    }
}
