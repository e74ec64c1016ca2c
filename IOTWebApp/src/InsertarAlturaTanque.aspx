<%@ Page Title="Adicionar altura de tanque" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="InsertarAlturaTanque.aspx.cs" Inherits="IOTWebApp.InsertarAlturaTanque" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Adicionar altura de tanque</h2>
    <p>Fecha medición (aaaa-mm-dd hh:mm:ss)<br /><asp:TextBox ID="TextBoxFechaMedicion" runat="server" MaxLength="19" /></p>
    <p>Tanque<br /><asp:DropDownList ID="DropDownListTanque" runat="server" />
        <asp:CompareValidator ID="CompareValidatorTanque" runat="server" ControlToValidate="DropDownListTanque" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Altura<br /><asp:TextBox ID="TextBoxAltura" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorAltura" runat="server" ControlToValidate="TextBoxAltura" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorAltura" runat="server" ControlToValidate="TextBoxAltura" Type="Double" MinimumValue="0" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Altura agua<br /><asp:TextBox ID="TextBoxAlturaAgua" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorAlturaAgua" runat="server" ControlToValidate="TextBoxAlturaAgua" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorAlturaAgua" runat="server" ControlToValidate="TextBoxAlturaAgua" Type="Double" MinimumValue="0" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
