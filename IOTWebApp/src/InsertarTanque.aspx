<%@ Page Title="Adicionar tanque" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="InsertarTanque.aspx.cs" Inherits="IOTWebApp.InsertarTanque" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Adicionar tanque</h2>
    <p>No. tanque<br /><asp:TextBox ID="TextBoxNumeroTanqueLocal" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNumeroTanqueLocal" runat="server" ControlToValidate="TextBoxNumeroTanqueLocal" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorNumeroTanqueLocal" runat="server" ControlToValidate="TextBoxNumeroTanqueLocal" Type="Integer" MinimumValue="1" MaximumValue="9999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Producto<br /><asp:DropDownList ID="DropDownListProducto" runat="server"></asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorProducto" runat="server" ControlToValidate="DropDownListProducto" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Altura<br /><asp:TextBox ID="TextBoxAlturaTanque" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorAlturaTanque" runat="server" ControlToValidate="TextBoxAlturaTanque" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorAlturaTanque" runat="server" ControlToValidate="TextBoxAlturaTanque" Type="Double" MinimumValue="0" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Volumen<br /><asp:TextBox ID="TextBoxVolumenTanque" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorVolumenTanque" runat="server" ControlToValidate="TextBoxVolumenTanque" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorVolumenTanque" runat="server" ControlToValidate="TextBoxVolumenTanque" Type="Double" MinimumValue="0" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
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
