<%@ Page Title="Adicionar descuento" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="InsertarDescuentoClienteEDS.aspx.cs" Inherits="IOTWebApp.InsertarDescuentoClienteEDS" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Adicionar descuento de cliente</h2>
    <p>Cliente<br /><asp:DropDownList ID="DropDownListClienteEDS" runat="server" />
        <asp:CompareValidator ID="CompareValidatorClienteEDS" runat="server" ControlToValidate="DropDownListClienteEDS" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Tipo<br /><asp:RadioButtonList ID="RadioButtonListEsPorcentaje" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RadioButtonListEsPorcentaje_SelectedIndexChanged">
            <asp:ListItem Value="True">Porcentaje</asp:ListItem>
            <asp:ListItem Value="False">Dinero</asp:ListItem>
        </asp:RadioButtonList>
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorEsPorcentaje" runat="server" ControlToValidate="RadioButtonListEsPorcentaje" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Valor<br /><asp:TextBox ID="TextBoxValor" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorValor" runat="server" ControlToValidate="TextBoxValor" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorValor" runat="server" ControlToValidate="TextBoxValor" Type="Double" MinimumValue="0" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Fecha finalización<br /><asp:TextBox ID="TextBoxFechaFinalizacion" runat="server" MaxLength="10" />
        <asp:Image ID="ImageFechaFinalizacion" runat="server" Visible="false" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaFinalizacion" runat="server" TargetControlID="TextBoxFechaFinalizacion" PopupButtonID="ImageFechaFinalizacion" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFechaFinalizacion" runat="server" ControlToValidate="TextBoxFechaFinalizacion" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorFechaFinalizacionFormato" runat="server" ControlToValidate="TextBoxFechaFinalizacion" Operator="DataTypeCheck" Type="Date" ErrorMessage="Fecha no válida (aaaa-mm-dd)" Display="Dynamic" /></p>
    <p>Activo<br /><asp:DropDownList ID="DropDownListActivo" runat="server">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="True">Si</asp:ListItem>
            <asp:ListItem Value="False">No</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorActivo" runat="server" ControlToValidate="DropDownListActivo" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
