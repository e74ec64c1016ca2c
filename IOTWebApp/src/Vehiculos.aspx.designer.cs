namespace IOTWebApp
{
    public partial class Vehiculos
    {
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;

        protected global::AjaxControlToolkit.TabContainer TabContainer1;

        protected global::AjaxControlToolkit.TabPanel TabPanelCuenta;

        protected global::System.Web.UI.WebControls.DropDownList DropDownListClienteEDS;

        protected global::System.Web.UI.WebControls.DropDownList DropDownListCuentaClienteEDS;

        protected global::AjaxControlToolkit.TabPanel TabPanelPlaca;

        protected global::System.Web.UI.WebControls.TextBox TextBoxPlaca;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorPlaca;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConsultar;

        protected global::System.Web.UI.WebControls.GridView GridViewVehiculos;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;
    }
}
