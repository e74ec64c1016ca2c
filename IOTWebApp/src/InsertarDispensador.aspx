<%@ Page Title="Adicionar dispensador" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="InsertarDispensador.aspx.cs" Inherits="IOTWebApp.InsertarDispensador" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Adicionar dispensador</h2>
    <p>Id dispensador (serial)<br /><asp:TextBox ID="TextBoxIdDispensador" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorIdDispensador" runat="server" ControlToValidate="TextBoxIdDispensador" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>No. dispensador<br /><asp:TextBox ID="TextBoxNumeroDispensadorLocal" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNumeroDispensadorLocal" runat="server" ControlToValidate="TextBoxNumeroDispensadorLocal" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorNumeroDispensadorLocal" runat="server" ControlToValidate="TextBoxNumeroDispensadorLocal" Type="Integer" MinimumValue="1" MaximumValue="9999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Marca<br /><asp:TextBox ID="TextBoxMarca" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorMarca" runat="server" ControlToValidate="TextBoxMarca" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Modelo<br /><asp:TextBox ID="TextBoxModelo" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorModelo" runat="server" ControlToValidate="TextBoxModelo" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Isla<br /><asp:DropDownList ID="DropDownListIsla" runat="server"></asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorIsla" runat="server" ControlToValidate="DropDownListIsla" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p><asp:CheckBox ID="CheckBoxPPUx10" runat="server" Text="PPU x 10" /></p>
    <p>Próximo servicio<br /><asp:TextBox ID="TextBoxProximoServicio" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorProximoServicio" runat="server" ControlToValidate="TextBoxProximoServicio" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorProximoServicio" runat="server" ControlToValidate="TextBoxProximoServicio" Type="Double" MinimumValue="0" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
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
