namespace IOTWebApp
{
    public partial class InsertarCuentaClienteEDS
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxNombre;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNombre;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListClienteEDS;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorClienteEDS;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListTipoCuentaCliente;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTipoCuentaCliente;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListNivelPrecio;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorNivelPrecio;
        protected global::System.Web.UI.WebControls.TextBox TextBoxCupoApertura;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorCupoApertura;
        protected global::System.Web.UI.WebControls.TextBox TextBoxSaldoActual;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorSaldoActual;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaCreacion;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaCreacion;
        protected global::System.Web.UI.WebControls.Image ImageCalendarioFechaCreacion;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFechaCreacion;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorFechaCreacion;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaFinalizacion;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaFinalizacion;
        protected global::System.Web.UI.WebControls.Image ImageFechaFinalizacion;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFechaFinalizacion;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorFechaFinalizacionFormato;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorFechaFinalizacionValor;
        protected global::System.Web.UI.WebControls.TextBox TextBoxCentroCosto;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
