namespace IOTWebApp {


    public partial class InsertarRolEstacion {
        /// <summary>
        /// Control TextBoxNombreRol.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox TextBoxNombreRol;

        /// <summary>
        /// Control RequiredFieldValidatorNombreRol.
        /// </summary>
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorNombreRol;

        /// <summary>
        /// Control DropDownListActivo.
        /// </summary>
        /// <remarks>
        /// Campo generado automáticamente.
        /// Para modificarlo, mueva la declaración del campo del archivo del diseñador al archivo de código subyacente.
        /// </remarks>
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;

        /// <summary>
        /// Control CompareValidatorActivo.
        /// </summary>
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;

        /// <summary>
        /// Control TreeViewRoles.
        /// </summary>
        protected global::System.Web.UI.WebControls.TreeView TreeViewRoles;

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
        /// <remarks>
        /// Campo generado automáticamente.
        /// Para modificarlo, mueva la declaración del campo del archivo del diseñador al archivo de código subyacente.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
