namespace IOTWebApp
{
    public partial class ActualizarResolucionFacturacion
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxNumeroDocumento;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNumeroDocumento;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaInicio;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaInicio;
        protected global::System.Web.UI.WebControls.Image ImageCalendarioFechaInicio;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFechaInicio;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorFechaInicio;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaFinal;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaFinal;
        protected global::System.Web.UI.WebControls.Image ImageFechaFinal;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFechaFinal;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorFechaFinalFormato;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorFechaFinalValor;
        protected global::System.Web.UI.WebControls.TextBox TextBoxClaveTecnica;
        protected global::System.Web.UI.WebControls.TextBox TextBoxNumeroInicial;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNumeroInicial;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidatorNumeroInicial;
        protected global::System.Web.UI.WebControls.TextBox TextBoxNumeroFinal;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNumeroFinal;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidatosNumeroFinal;
        protected global::System.Web.UI.WebControls.TextBox TextBoxPrefijo;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorPrefijo;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;
        protected global::System.Web.UI.WebControls.TextBox TextBoxDiasAlerta;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorDiasAlerta;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidatorDiasAlerta;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListFacturasAlertaCombustible;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorFacturasAlertaCombustible;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListFacturasAlertaCanasta;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorFacturasAlertaCanasta;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListTipoResolucion;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTipoResolucion;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListTipoFactura;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTipoFactura;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
