namespace IOTWebApp
{
    public partial class Terminales
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxAccesoRapidoDinero1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorAccesoRapidoDinero1;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorAccesoRapidoDinero1;
        protected global::System.Web.UI.WebControls.TextBox TextBoxAccesoRapidoDinero2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorAccesoRapidoDinero2;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorAccesoRapidoDinero2;
        protected global::System.Web.UI.WebControls.TextBox TextBoxAccesoRapidoDinero3;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorAccesoRapidoDinero3;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorAccesoRapidoDinero3;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAccesoRapidoDinero;
        protected global::System.Web.UI.WebControls.Label LabelMensajeAccesoRapidoDinero;
        protected global::System.Web.UI.WebControls.TextBox TextBoxAccesoRapidoVolumen1;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorAccesoRapidoVolumen1;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorAccesoRapidoVolumen1;
        protected global::System.Web.UI.WebControls.TextBox TextBoxAccesoRapidoVolumen2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorAccesoRapidoVolumen2;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorAccesoRapidoVolumen2;
        protected global::System.Web.UI.WebControls.TextBox TextBoxAccesoRapidoVolumen3;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorAccesoRapidoVolumen3;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorAccesoRapidoVolumen3;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonActualizarAccesoRapidoVolumen;
        protected global::System.Web.UI.WebControls.Label LabelMensajeAccesoRapidoVolumen;
    }
}
