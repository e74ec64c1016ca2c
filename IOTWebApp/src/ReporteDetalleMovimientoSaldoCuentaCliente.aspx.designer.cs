namespace IOTWebApp
{
    public partial class ReporteDetalleMovimientoSaldoCuentaCliente
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputText TexBoxFechaInicial;
        protected global::System.Web.UI.HtmlControls.HtmlInputText TexBoxFechaFinal;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListClienteEDS;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorClienteEDS;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListCuentaClienteEDS;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorCuentaClienteEDS;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConsultar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewerPrincipal;
    }
}
