namespace IOTWebApp
{
    public partial class ReporteResumenVentasEDSPorDia
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxFecha;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaInicial;

        protected global::System.Web.UI.WebControls.Image ImageCalendarioFecha;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFecha;

        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorLatitud;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonObtenerTurnos;

        protected global::System.Web.UI.WebControls.DropDownList DropDownListTurnoApertura;

        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTurnoApertura;

        protected global::System.Web.UI.WebControls.TextBox TextBoxFecha1;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaFinal;

        protected global::System.Web.UI.WebControls.Image ImageCalendarioFecha1;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFecha1;

        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorLatitud1;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonObtenerTurnos1;

        protected global::System.Web.UI.WebControls.DropDownList DropDownListTurnoCierre;

        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTurnoCierre;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConsultar;

        protected global::System.Web.UI.WebControls.Label LabelMensaje;

        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewerPrincipal;
    }
}
