namespace IOTWebApp
{
    public partial class ReporteConsolidadoPuntored
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl FechasFiltro;
        protected global::System.Web.UI.WebControls.ImageButton CheckFechas;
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
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl TurnoFiltro;
        protected global::System.Web.UI.WebControls.ImageButton CheckTurno;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaTurno;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaTurno;
        protected global::System.Web.UI.WebControls.Image ImageCalendarioFecha;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFecha;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorFechaTurno;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonObtenerTurnos;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListTurno;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTurno;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConsultar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewerPrincipal;
    }
}
