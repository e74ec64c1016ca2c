<%@ Page Title="Actualizar vehículo" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ActualizarVehiculo.aspx.cs" Inherits="IOTWebApp.ActualizarVehiculo" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Actualizar vehículo</h2>
    <p>Cliente<br /><asp:DropDownList ID="DropDownListClienteEDS" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListClienteEDS_SelectedIndexChanged" />
        <asp:CompareValidator ID="CompareValidatorClienteEDS" runat="server" ControlToValidate="DropDownListClienteEDS" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Cuenta<br /><asp:DropDownList ID="DropDownListCuentaClienteEDS" runat="server" />
        <asp:CompareValidator ID="CompareValidatorCuentaClienteEDS" runat="server" ControlToValidate="DropDownListCuentaClienteEDS" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Placa<br /><asp:TextBox ID="TextBoxPlaca" runat="server" MaxLength="20" ReadOnly="true" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorPlaca" runat="server" ControlToValidate="TextBoxPlaca" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Tipo de vehículo<br /><asp:DropDownList ID="DropDownListTipoVehiculo" runat="server" />
        <asp:CompareValidator ID="CompareValidatorTipoVehiculo" runat="server" ControlToValidate="DropDownListTipoVehiculo" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Propietario<br /><asp:DropDownList ID="DropDownListPropietario" runat="server" />
        <asp:CompareValidator ID="CompareValidatorPropietario" runat="server" ControlToValidate="DropDownListPropietario" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Activo<br /><asp:DropDownList ID="DropDownListActivo" runat="server">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="True">Si</asp:ListItem>
            <asp:ListItem Value="False">No</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorActivo" runat="server" ControlToValidate="DropDownListActivo" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Descuento<br /><asp:DropDownList ID="DropDownListDescuentoClienteEDS" runat="server" />
        <asp:CompareValidator ID="CompareValidatorDescuentoClienteEDS" runat="server" ControlToValidate="DropDownListDescuentoClienteEDS" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <h3>Identificadores</h3>
    <p>Tipo<br /><asp:DropDownList ID="DropDownListTipoIdentificador" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListTipoIdentificador_SelectedIndexChanged" />
        <asp:CompareValidator ID="CompareValidatorTipoIdentificador" runat="server" ControlToValidate="DropDownListTipoIdentificador" Operator="NotEqual" ValueToCompare="-1" ValidationGroup="Identificador" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p><asp:Label ID="LabelTituloIdentificador" runat="server" Text="Identificador" /><br /><asp:TextBox ID="TextBoxIdentificador" runat="server" MaxLength="100" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorIdentificador" runat="server" ControlToValidate="TextBoxIdentificador" ValidationGroup="Identificador" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p><asp:LinkButton ID="LinkButtonAdicionarIdentificador" runat="server" CssClass="btn btn-info" ValidationGroup="Identificador" OnClick="LinkButtonAdicionarIdentificador_Click">Adicionar identificador</asp:LinkButton>
        <asp:Label ID="LabelMensajeIdentificador" runat="server" CssClass="alert-danger" /></p>
    <asp:GridView ID="GridViewIdentificadores" runat="server" AutoGenerateColumns="false" OnRowCommand="GridViewIdentificadores_RowCommand">
        <Columns>
            <asp:BoundField DataField="NombreIdentificador" HeaderText="Tipo" />
            <asp:BoundField DataField="_Identificador" HeaderText="Identificador" />
            <asp:ButtonField CommandName="Quitar" Text="Quitar" CausesValidation="false" />
        </Columns>
    </asp:GridView>
    <h3>Restricciones</h3>
    <p>Restricción: <asp:Label ID="LabelIdRestriccionVehiculo" runat="server" /></p>
    <p>Visitas por día<br /><asp:TextBox ID="TextBoxVisitasDia" runat="server" MaxLength="5" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorVisitasDia" runat="server" ControlToValidate="TextBoxVisitasDia" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorVisitasDia" runat="server" ControlToValidate="TextBoxVisitasDia" Type="Integer" MinimumValue="0" MaximumValue="99999" ErrorMessage="Valor no válido" Display="Dynamic" />
        <asp:LinkButton ID="LinkButtonCalcularCantidadVisitas" runat="server" CssClass="btn btn-info btn-sm" CausesValidation="false" OnClick="LinkButtonCalcularCantidadVisitas_Click">Calcular semana y mes</asp:LinkButton></p>
    <p>Visitas por semana<br /><asp:TextBox ID="TextBoxVisitasSemana" runat="server" MaxLength="5" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorSemana" runat="server" ControlToValidate="TextBoxVisitasSemana" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorVisitasSemana" runat="server" ControlToValidate="TextBoxVisitasSemana" Type="Integer" MinimumValue="0" MaximumValue="99999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Visitas por mes<br /><asp:TextBox ID="TextBoxVisitasMes" runat="server" MaxLength="6" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorVisitasMes" runat="server" ControlToValidate="TextBoxVisitasMes" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorVisitasMes" runat="server" ControlToValidate="TextBoxVisitasMes" Type="Integer" MinimumValue="0" MaximumValue="999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Controlar por<br /><asp:RadioButtonList ID="RadioButtonListPorVolumen" runat="server" RepeatDirection="Horizontal">
            <asp:ListItem Value="False">Dinero</asp:ListItem>
            <asp:ListItem Value="True">Volumen</asp:ListItem>
        </asp:RadioButtonList>
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorPorVolumen" runat="server" ControlToValidate="RadioButtonListPorVolumen" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Valor por visita<br /><asp:TextBox ID="TextBoxValorVisita" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorValorVisita" runat="server" ControlToValidate="TextBoxValorVisita" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorValorVisita" runat="server" ControlToValidate="TextBoxValorVisita" Type="Double" MinimumValue="0" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" />
        <asp:LinkButton ID="LinkButtonCalcularValorVisitas" runat="server" CssClass="btn btn-info btn-sm" CausesValidation="false" OnClick="LinkButtonCalcularValorVisitas_Click">Calcular semana y mes</asp:LinkButton></p>
    <p>Valor por semana<br /><asp:TextBox ID="TextBoxValorSemana" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorValorSemana" runat="server" ControlToValidate="TextBoxValorSemana" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorValorSemana" runat="server" ControlToValidate="TextBoxValorSemana" Type="Double" MinimumValue="0" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Valor por mes<br /><asp:TextBox ID="TextBoxValorMes" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorValorMes" runat="server" ControlToValidate="TextBoxValorMes" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorValorMes" runat="server" ControlToValidate="TextBoxValorMes" Type="Double" MinimumValue="0" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Familias de producto permitidas<br /><asp:CheckBoxList ID="CheckBoxListRestriccionFamiliaProducto" runat="server" RepeatDirection="Horizontal" /></p>
    <p>Días permitidos<br /><asp:CheckBoxList ID="CheckBoxListRestriccionDia" runat="server" RepeatDirection="Horizontal">
            <asp:ListItem Value="1">Domingo</asp:ListItem>
            <asp:ListItem Value="2">Lunes</asp:ListItem>
            <asp:ListItem Value="3">Martes</asp:ListItem>
            <asp:ListItem Value="4">Miércoles</asp:ListItem>
            <asp:ListItem Value="5">Jueves</asp:ListItem>
            <asp:ListItem Value="6">Viernes</asp:ListItem>
            <asp:ListItem Value="7">Sábado</asp:ListItem>
        </asp:CheckBoxList></p>
    <p>Estaciones permitidas<br /><asp:CheckBoxList ID="CheckBoxListRestriccionEstacion" runat="server" RepeatDirection="Horizontal" /></p>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
