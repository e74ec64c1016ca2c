namespace IOTWebApp
{
    public partial class ActualizarRestriccionesEnLote
    {
        protected global::System.Web.UI.WebControls.TextBox TextBoxVisitasDia;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorVisitasDia;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorVisitasDia;
        protected global::System.Web.UI.WebControls.TextBox TextBoxVisitasSemana;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorSemana;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorVisitasSemana;
        protected global::System.Web.UI.WebControls.TextBox TextBoxVisitasMes;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorVisitasMes;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorVisitasMes;
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonListPorVolumen;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorPorVolumen;
        protected global::System.Web.UI.WebControls.TextBox TextBoxValorVisita;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorValorVisita;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorValorVisita;
        protected global::System.Web.UI.WebControls.TextBox TextBoxValorSemana;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorValorSemana;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorValorSemana;
        protected global::System.Web.UI.WebControls.TextBox TextBoxValorMes;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorValorMes;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorValorMes;
        protected global::System.Web.UI.WebControls.CheckBoxList CheckBoxListRestriccionFamiliaProducto;
        protected global::System.Web.UI.WebControls.CheckBoxList CheckBoxListRestriccionDia;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListClienteEDS;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorClienteEDS;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListCuentaClienteEDS;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorCuentaClienteEDS;
        protected global::System.Web.UI.WebControls.TextBox TextBoxPlaca;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorPlaca;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonRetirar;
        protected global::System.Web.UI.WebControls.CheckBoxList CheckBoxListVehiculosDisponibles;
        protected global::System.Web.UI.WebControls.CheckBoxList CheckBoxListVehiculosSeleccionados;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
