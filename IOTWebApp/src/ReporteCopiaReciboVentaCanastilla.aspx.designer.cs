namespace IOTWebApp
{
    public partial class ReporteCopiaReciboVentaCanastilla
    {
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewerPrincipal;
    }
}
