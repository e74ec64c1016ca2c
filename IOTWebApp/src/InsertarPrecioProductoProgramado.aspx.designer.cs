namespace IOTWebApp
{
    public partial class InsertarPrecioProductoProgramado
    {
        protected global::System.Web.UI.WebControls.DropDownList DropDownListProducto;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorProducto;
        protected global::System.Web.UI.WebControls.TextBox TextBoxPrecio;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorPrecio;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorValorPrecio;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListNivelPrecio;
        protected global::System.Web.UI.WebControls.ImageButton ImgNewNivel;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorNivelPrecio;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListTipoOperacion;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTipoOperacion;
        protected global::System.Web.UI.WebControls.Label LabelFecha;
        protected global::System.Web.UI.WebControls.TextBox TextBoxFecha;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtenderFechaInicial;
        protected global::System.Web.UI.WebControls.Image ImageCalendarioFecha;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorFecha;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorLatitud;
        protected global::System.Web.UI.WebControls.Label LabelHora;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListHora;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorHora;
        protected global::System.Web.UI.WebControls.Label LabelMinutos;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListMinuto;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorMinuto;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
