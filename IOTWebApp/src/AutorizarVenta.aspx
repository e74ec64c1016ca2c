<%@ Page Title="Autorizar venta" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="AutorizarVenta.aspx.cs" Inherits="IOTWebApp.AutorizarVenta" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Autorizar venta</h2>
    <p>Posición</p>
    <asp:RadioButtonList ID="RadioButtonListPosicion" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RadioButtonListPosicion_SelectedIndexChanged" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidatorPosicion" runat="server" ControlToValidate="RadioButtonListPosicion" ErrorMessage="Seleccione la posición" Display="Dynamic" />
    <p>Producto</p>
    <asp:RadioButtonList ID="RadioButtonListProducto" runat="server" RepeatDirection="Horizontal" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidatorProducto" runat="server" ControlToValidate="RadioButtonListProducto" ErrorMessage="Seleccione el producto" Display="Dynamic" />
    <p>Tipo de preset</p>
    <asp:RadioButtonList ID="RadioButtonListTipoPreset" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="RadioButtonListTipoPreset_SelectedIndexChanged">
        <asp:ListItem Value="D" Text="Dinero" />
        <asp:ListItem Value="V" Text="Volumen" />
        <asp:ListItem Value="F" Text="Full" />
    </asp:RadioButtonList>
    <asp:RequiredFieldValidator ID="RequiredFieldValidatorTipoPreset" runat="server" ControlToValidate="RadioButtonListTipoPreset" ErrorMessage="Seleccione el tipo de preset" Display="Dynamic" />
    <p>Valor <asp:TextBox ID="TextBoxValor" runat="server" MaxLength="9" Columns="12" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorValor" runat="server" ControlToValidate="TextBoxValor" ErrorMessage="Ingrese el valor" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorValor" runat="server" ControlToValidate="TextBoxValor" Type="Double" MinimumValue="1" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
