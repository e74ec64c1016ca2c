<%@ Page Title="Accesos rápidos de las terminales" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="Terminales.aspx.cs" Inherits="IOTWebApp.Terminales" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Accesos rápidos de las terminales</h2>
    <h3>Dinero</h3>
    <p>Acceso rápido 1<br /><asp:TextBox ID="TextBoxAccesoRapidoDinero1" runat="server" MaxLength="9" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorAccesoRapidoDinero1" runat="server" ControlToValidate="TextBoxAccesoRapidoDinero1" ValidationGroup="Dinero" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorAccesoRapidoDinero1" runat="server" ControlToValidate="TextBoxAccesoRapidoDinero1" ValidationGroup="Dinero" Type="Integer" MinimumValue="1" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Acceso rápido 2<br /><asp:TextBox ID="TextBoxAccesoRapidoDinero2" runat="server" MaxLength="9" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorAccesoRapidoDinero2" runat="server" ControlToValidate="TextBoxAccesoRapidoDinero2" ValidationGroup="Dinero" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorAccesoRapidoDinero2" runat="server" ControlToValidate="TextBoxAccesoRapidoDinero2" ValidationGroup="Dinero" Type="Integer" MinimumValue="1" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Acceso rápido 3<br /><asp:TextBox ID="TextBoxAccesoRapidoDinero3" runat="server" MaxLength="9" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorAccesoRapidoDinero3" runat="server" ControlToValidate="TextBoxAccesoRapidoDinero3" ValidationGroup="Dinero" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorAccesoRapidoDinero3" runat="server" ControlToValidate="TextBoxAccesoRapidoDinero3" ValidationGroup="Dinero" Type="Integer" MinimumValue="1" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p><asp:LinkButton ID="LinkButtonAccesoRapidoDinero" runat="server" CssClass="btn btn-info" ValidationGroup="Dinero">Actualizar</asp:LinkButton></p>
    <asp:Label ID="LabelMensajeAccesoRapidoDinero" runat="server" />
    <h3>Volumen</h3>
    <p>Acceso rápido 1<br /><asp:TextBox ID="TextBoxAccesoRapidoVolumen1" runat="server" MaxLength="9" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorAccesoRapidoVolumen1" runat="server" ControlToValidate="TextBoxAccesoRapidoVolumen1" ValidationGroup="Volumen" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorAccesoRapidoVolumen1" runat="server" ControlToValidate="TextBoxAccesoRapidoVolumen1" ValidationGroup="Volumen" Type="Double" MinimumValue="1" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Acceso rápido 2<br /><asp:TextBox ID="TextBoxAccesoRapidoVolumen2" runat="server" MaxLength="9" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorAccesoRapidoVolumen2" runat="server" ControlToValidate="TextBoxAccesoRapidoVolumen2" ValidationGroup="Volumen" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorAccesoRapidoVolumen2" runat="server" ControlToValidate="TextBoxAccesoRapidoVolumen2" ValidationGroup="Volumen" Type="Double" MinimumValue="1" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Acceso rápido 3<br /><asp:TextBox ID="TextBoxAccesoRapidoVolumen3" runat="server" MaxLength="9" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorAccesoRapidoVolumen3" runat="server" ControlToValidate="TextBoxAccesoRapidoVolumen3" ValidationGroup="Volumen" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorAccesoRapidoVolumen3" runat="server" ControlToValidate="TextBoxAccesoRapidoVolumen3" ValidationGroup="Volumen" Type="Double" MinimumValue="1" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p><asp:LinkButton ID="LinkButtonActualizarAccesoRapidoVolumen" runat="server" CssClass="btn btn-info" ValidationGroup="Volumen">Actualizar</asp:LinkButton></p>
    <asp:Label ID="LabelMensajeAccesoRapidoVolumen" runat="server" />
</asp:Content>
