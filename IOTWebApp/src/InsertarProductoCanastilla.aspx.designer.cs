namespace IOTWebApp
{
    public partial class InsertarProductoCanastilla
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxNombreProducto;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNombreProducto;
        protected global::System.Web.UI.WebControls.TextBox TextBoxDescripcionProducto;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorDescripcionProducto;
        protected global::System.Web.UI.WebControls.TextBox TextBoxPrecioUnitario;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorPrecioUnitario;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorPrecioUnitario;
        protected global::System.Web.UI.WebControls.TextBox TextBoxImpuesto;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorImpuesto;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorImpuesto;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListCategoriaProductoCanastilla;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorCategoriaProductoCanastilla;
        protected global::System.Web.UI.WebControls.TextBox TextBoxCodigoSistema;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorCodigoSistema;
        protected global::System.Web.UI.WebControls.TextBox TextBoxCodigoBarras;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorCodigoBarras;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListControlInventario;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorControlInventario;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
