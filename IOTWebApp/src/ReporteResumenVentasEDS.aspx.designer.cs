namespace IOTWebApp
{
    public partial class ReporteResumenVentasEDS
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputText TexBoxFechaIni;
        protected global::System.Web.UI.HtmlControls.HtmlInputText TexBoxFechaFin;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConsultar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewerPrincipal;
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewer1;
    }
}
