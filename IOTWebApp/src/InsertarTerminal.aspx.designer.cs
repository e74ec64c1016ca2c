namespace IOTWebApp {
    
    
    public partial class InsertarTerminal {
        /// <summary>
        /// Control TextBoxNumeroTerminalLocal.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox TextBoxNumeroTerminalLocal;

        /// <summary>
        /// Control RequiredFieldValidatorNumeroTerminalLocal.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNumeroTerminalLocal;

        /// <summary>
        /// Control TextBoxImei.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox TextBoxImei;

        /// <summary>
        /// Control RequiredFieldValidatorImei.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorImei;

        /// <summary>
        /// Control TextBoxTipo.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox TextBoxTipo;

        /// <summary>
        /// Control RequiredFieldValidatorTipo.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorTipo;

        /// <summary>
        /// Control DropDownListImprimir.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList DropDownListImprimir;

        /// <summary>
        /// Control CompareValidatorImprimir.
        /// </summary>
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorImprimir;

        /// <summary>
        /// Control DropDownListActivo.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;

        /// <summary>
        /// Control CompareValidatorActivo.
        /// </summary>
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;

        /// <summary>
        /// Control DropDownListLectorBanda.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList DropDownListLectorBanda;

        /// <summary>
        /// Control CompareValidatorLectorBanda.
        /// </summary>
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorLectorBanda;

        /// <summary>
        /// Control LinkButtonCancelar.
        /// </summary>
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;

        /// <summary>
        /// Control LinkButtonConfirmar.
        /// </summary>
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;

        /// <summary>
        /// Control LabelMensaje.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
