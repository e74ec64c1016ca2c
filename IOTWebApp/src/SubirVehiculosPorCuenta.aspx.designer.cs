namespace IOTWebApp
{
    public partial class SubirVehiculosPorCuenta
    {
        protected global::AjaxControlToolkit.TabContainer TabContainer1;

        protected global::AjaxControlToolkit.TabPanel TabPanelCuenta;

        protected global::System.Web.UI.WebControls.DropDownList DropDownListClienteEDS;

        protected global::System.Web.UI.WebControls.DropDownList DropDownListCuentaClienteEDS;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonExportarExcel;

        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonImportarExcel;

        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
