namespace IOTWebApp
{
    public partial class TransmisionMensajesTarjetaSky
    {
        protected global::System.Web.UI.WebControls.DropDownList DropDownListTarjetaSky;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTarjetaSky;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListTipoMensaje;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTipoMensaje;
        protected global::System.Web.UI.WebControls.Panel PanelSeleccionaModoTrabajo;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListModoTrabajo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorModoTrabajo;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListModoEmulacion;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorModoEmulacion;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
