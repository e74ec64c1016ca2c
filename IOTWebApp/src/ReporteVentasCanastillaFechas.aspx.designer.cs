namespace IOTWebApp
{
    public partial class ReporteVentasCanastillaFechas
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputText TextBoxFechaInicial;

        protected global::System.Web.UI.HtmlControls.HtmlInputText TextBoxFechaFinal;

        protected global::System.Web.UI.WebControls.CheckBoxList IslasList;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConsultar;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ErrorMsg;

        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewerPrincipal;
    }
}
