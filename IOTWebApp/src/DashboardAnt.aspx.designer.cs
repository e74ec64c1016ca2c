namespace IOTWebApp
{
    public partial class DashboardAnt
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxFecha;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaInicial;

        protected global::System.Web.UI.WebControls.Image ImageCalendarioFecha;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFecha;

        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorLatitud;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConsultar;

        protected global::System.Web.UI.WebControls.Label LabelCantidad;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_VentasEnCantidad;

        protected global::System.Web.UI.WebControls.Label LabelDinero;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_VentasPorFormaPago;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_VentasEnDinero;

        protected global::System.Web.UI.WebControls.Label LabelVolumen;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_VentasEnVolumen;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_ComportamientoVentasPorHoras;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_TopIsleros;

        protected global::System.Web.UI.WebControls.Literal LiteralScripts_TopPosiciones;

        protected global::System.Web.UI.WebControls.GridView GridViewTanques;
    }
}
