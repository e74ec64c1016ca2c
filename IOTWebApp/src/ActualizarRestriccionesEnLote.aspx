<%@ Page Title="Restricciones en lote" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ActualizarRestriccionesEnLote.aspx.cs" Inherits="IOTWebApp.ActualizarRestriccionesEnLote" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Restricciones de vehículos en lote</h2>
    <p>Visitas por día<br /><asp:TextBox ID="TextBoxVisitasDia" runat="server" MaxLength="6" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorVisitasDia" runat="server" ControlToValidate="TextBoxVisitasDia" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorVisitasDia" runat="server" ControlToValidate="TextBoxVisitasDia" Operator="DataTypeCheck" Type="Integer" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Visitas por semana<br /><asp:TextBox ID="TextBoxVisitasSemana" runat="server" MaxLength="6" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorSemana" runat="server" ControlToValidate="TextBoxVisitasSemana" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorVisitasSemana" runat="server" ControlToValidate="TextBoxVisitasSemana" Operator="DataTypeCheck" Type="Integer" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Visitas por mes<br /><asp:TextBox ID="TextBoxVisitasMes" runat="server" MaxLength="6" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorVisitasMes" runat="server" ControlToValidate="TextBoxVisitasMes" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorVisitasMes" runat="server" ControlToValidate="TextBoxVisitasMes" Operator="DataTypeCheck" Type="Integer" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Controlar por<br /><asp:RadioButtonList ID="RadioButtonListPorVolumen" runat="server" RepeatDirection="Horizontal">
            <asp:ListItem Value="False">Dinero</asp:ListItem>
            <asp:ListItem Value="True">Volumen</asp:ListItem>
        </asp:RadioButtonList>
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorPorVolumen" runat="server" ControlToValidate="RadioButtonListPorVolumen" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Valor por visita<br /><asp:TextBox ID="TextBoxValorVisita" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorValorVisita" runat="server" ControlToValidate="TextBoxValorVisita" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorValorVisita" runat="server" ControlToValidate="TextBoxValorVisita" Operator="DataTypeCheck" Type="Double" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Valor por semana<br /><asp:TextBox ID="TextBoxValorSemana" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorValorSemana" runat="server" ControlToValidate="TextBoxValorSemana" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorValorSemana" runat="server" ControlToValidate="TextBoxValorSemana" Operator="DataTypeCheck" Type="Double" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Valor por mes<br /><asp:TextBox ID="TextBoxValorMes" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorValorMes" runat="server" ControlToValidate="TextBoxValorMes" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorValorMes" runat="server" ControlToValidate="TextBoxValorMes" Operator="DataTypeCheck" Type="Double" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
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
    <h3>Vehículos</h3>
    <p>Cliente <asp:DropDownList ID="DropDownListClienteEDS" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListClienteEDS_SelectedIndexChanged" />
        <asp:CompareValidator ID="CompareValidatorClienteEDS" runat="server" ControlToValidate="DropDownListClienteEDS" Operator="NotEqual" ValueToCompare="-1" ValidationGroup="Cuenta" ErrorMessage="Seleccione un valor" Display="Dynamic" />
        Cuenta <asp:DropDownList ID="DropDownListCuentaClienteEDS" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListCuentaClienteEDS_SelectedIndexChanged" />
        <asp:CompareValidator ID="CompareValidatorCuentaClienteEDS" runat="server" ControlToValidate="DropDownListCuentaClienteEDS" Operator="NotEqual" ValueToCompare="-1" ValidationGroup="Cuenta" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Placa <asp:TextBox ID="TextBoxPlaca" runat="server" MaxLength="20" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorPlaca" runat="server" ControlToValidate="TextBoxPlaca" Enabled="false" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <table>
        <tr><th>Vehículos de la cuenta</th><th></th><th>Vehículos a actualizar</th></tr>
        <tr>
            <td><asp:CheckBoxList ID="CheckBoxListVehiculosDisponibles" runat="server" DataTextField="Placa" DataValueField="Placa" /></td>
            <td><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info btn-sm" CausesValidation="false" OnClick="LinkButtonAdicionar_Click">Adicionar &gt;</asp:LinkButton><br /><br />
                <asp:LinkButton ID="LinkButtonRetirar" runat="server" CssClass="btn btn-info btn-sm" CausesValidation="false" OnClick="LinkButtonRetirar_Click">&lt; Retirar</asp:LinkButton></td>
            <td><asp:CheckBoxList ID="CheckBoxListVehiculosSeleccionados" runat="server" /></td>
        </tr>
    </table>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
