namespace IOTWebApp
{
    public partial class InsertarDescuentoClienteEDS
    {
        protected global::System.Web.UI.WebControls.DropDownList DropDownListClienteEDS;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorClienteEDS;
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonListEsPorcentaje;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorEsPorcentaje;
        protected global::System.Web.UI.WebControls.TextBox TextBoxValor;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorValor;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorValor;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaFinalizacion;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaFinalizacion;
        protected global::System.Web.UI.WebControls.Image ImageFechaFinalizacion;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFechaFinalizacion;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorFechaFinalizacionFormato;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
