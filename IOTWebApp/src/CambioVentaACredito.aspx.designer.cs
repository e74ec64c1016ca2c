namespace IOTWebApp
{
    public partial class CambioVentaACredito
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxIdVentaLocal;
        protected global::System.Web.UI.WebControls.TextBox TextBoxPlaca;
        protected global::System.Web.UI.WebControls.TextBox TextBoxKilometraje;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConsultar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonLimpiar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
        protected global::System.Web.UI.WebControls.GridView GridViewVentas;
        protected global::System.Web.UI.WebControls.GridView GridViewVehiculos;
    }
}
