namespace IOTWebApp
{
    public partial class ActualizarModuloEstacion
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxId;
        protected global::System.Web.UI.WebControls.TextBox TextBoxModuloSKY;
        protected global::System.Web.UI.WebControls.TextBox TextBoxParametrosConfig;
        protected global::System.Web.UI.WebControls.Label LabelEjemploParametrosConfig;
        protected global::System.Web.UI.WebControls.TextBox TextBoxPrecio;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorPrecio;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorPrecio;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaInicioOperacion;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaInicioOperacion;
        protected global::System.Web.UI.WebControls.Image ImageCalendarioFechaInicioOperacion;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFechaInicioOperacion;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorFechaInicioOperacion;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaVencimientoLicencia;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaVencimientoLicencia;
        protected global::System.Web.UI.WebControls.Image ImageCalendarioFechaVencimientoLicencia;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFechaVencimientoLicencia;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorFechaVencimientoLicencia;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaRenovacionContrato;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaRenovacionContrato;
        protected global::System.Web.UI.WebControls.Image ImageCalendarioFechaRenovacionContrato;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFechaRenovacionContrato;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorFechaRenovacionContrato;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
