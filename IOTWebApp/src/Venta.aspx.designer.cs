namespace IOTWebApp
{
    public partial class Venta
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxId;

        protected global::System.Web.UI.WebControls.TextBox TextBoxIdVentaLocal;

        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaInicial;

        protected global::System.Web.UI.WebControls.TextBox TextBoxFechaFinal;

        protected global::System.Web.UI.WebControls.TextBox TextBoxNumeroPosicionLocal;

        protected global::System.Web.UI.WebControls.TextBox TextBoxNombreProducto;

        protected global::System.Web.UI.WebControls.TextBox TextBoxPrecio;

        protected global::System.Web.UI.WebControls.TextBox TextBoxVolumen;

        protected global::System.Web.UI.WebControls.TextBox TextBoxDinero;

        protected global::System.Web.UI.WebControls.TextBox TextBoxDescuento;

        protected global::System.Web.UI.WebControls.TextBox TextBoxDineroNeto;

        protected global::System.Web.UI.WebControls.TextBox TextBoxNombreTipoTransaccion;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAnularVenta;

        protected global::System.Web.UI.WebControls.TextBox TextBoxIslero;

        protected global::System.Web.UI.WebControls.TextBox TextBoxPlaca;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorPlaca;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonActualizarPlaca;

        protected global::System.Web.UI.WebControls.TextBox TextBoxKilometraje;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorKilometraje;

        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorKilometraje;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonActualizarKilometraje;

        protected global::System.Web.UI.WebControls.Panel PanelEsRecuperada;

        protected global::System.Web.UI.WebControls.TextBox TextBoxValorARecuperar;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorValorARecuperar;

        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorValorARecuperar;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonValorARecuperar;

        protected global::System.Web.UI.WebControls.Label LabelMensajeValorARecuperar;

        protected global::System.Web.UI.WebControls.Panel PanelPuntosColombia;

        protected global::System.Web.UI.WebControls.TextBox TextBoxPuntosAcumulados;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelarAcumulacion;

        protected global::System.Web.UI.WebControls.TextBox TextBoxPuntosRedimidos;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelarRedencion;

        protected global::System.Web.UI.WebControls.Label LabelMensajePuntoscolombia;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCopiaRecibo;

        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;

        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
