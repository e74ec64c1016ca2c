namespace IOTWebApp
{
    public partial class ActualizarVehiculo {
        protected global::System.Web.UI.WebControls.DropDownList DropDownListClienteEDS;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorClienteEDS;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListCuentaClienteEDS;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorCuentaClienteEDS;
        protected global::System.Web.UI.WebControls.TextBox TextBoxPlaca;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorPlaca;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListTipoVehiculo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTipoVehiculo;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListPropietario;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorPropietario;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListActivo;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorActivo;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListDescuentoClienteEDS;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorDescuentoClienteEDS;
        protected global::System.Web.UI.WebControls.DropDownList DropDownListTipoIdentificador;
        protected global::System.Web.UI.WebControls.CompareValidator CompareValidatorTipoIdentificador;
        protected global::System.Web.UI.WebControls.Label LabelTituloIdentificador;
        protected global::System.Web.UI.WebControls.TextBox TextBoxIdentificador;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorIdentificador;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonAdicionarIdentificador;
        protected global::System.Web.UI.WebControls.Label LabelMensajeIdentificador;
        protected global::System.Web.UI.WebControls.GridView GridViewIdentificadores;
        protected global::System.Web.UI.WebControls.Label LabelIdRestriccionVehiculo;
        protected global::System.Web.UI.WebControls.TextBox TextBoxVisitasDia;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorVisitasDia;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorVisitasDia;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCalcularCantidadVisitas;
        protected global::System.Web.UI.WebControls.TextBox TextBoxVisitasSemana;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorSemana;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorVisitasSemana;
        protected global::System.Web.UI.WebControls.TextBox TextBoxVisitasMes;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorVisitasMes;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorVisitasMes;
        protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonListPorVolumen;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorPorVolumen;
        protected global::System.Web.UI.WebControls.TextBox TextBoxValorVisita;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorValorVisita;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorValorVisita;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCalcularValorVisitas;
        protected global::System.Web.UI.WebControls.TextBox TextBoxValorSemana;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorValorSemana;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorValorSemana;
        protected global::System.Web.UI.WebControls.TextBox TextBoxValorMes;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidatorValorMes;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidatorValorMes;
        protected global::System.Web.UI.WebControls.CheckBoxList CheckBoxListRestriccionFamiliaProducto;
        protected global::System.Web.UI.WebControls.CheckBoxList CheckBoxListRestriccionDia;
        protected global::System.Web.UI.WebControls.CheckBoxList CheckBoxListRestriccionEstacion;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonCancelar;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonConfirmar;
        protected global::System.Web.UI.WebControls.Label LabelMensaje;
    }
}
