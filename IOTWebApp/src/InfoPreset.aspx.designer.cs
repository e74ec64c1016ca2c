namespace IOTWebApp
{
    public partial class InfoPreset
    {
        protected global::System.Web.UI.WebControls.RadioButton RadioButtonNumeroDispensador;
        protected global::System.Web.UI.WebControls.RadioButton RadioButtonPosocion;
        protected global::System.Web.UI.WebControls.RadioButton RadioButtonTipoProgramacion;
        protected global::System.Web.UI.WebControls.RadioButton RadioButtonFamiliaProducto;
        protected global::System.Web.UI.WebControls.RadioButton RadioButtonValor;
    }
}
