<%@ Page Title="Ingreso de isleros" Language="C#" MasterPageFile="~/Externa.Master" AutoEventWireup="true" CodeBehind="IngresoIslero.aspx.cs" Inherits="IOTWebApp.IngresoIslero" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Ingreso de isleros</h2>
    <p>Cédula <asp:TextBox ID="TextBoxCedula" runat="server" MaxLength="30" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorCedula" runat="server" ControlToValidate="TextBoxCedula" ErrorMessage="Ingrese la cédula" Display="Dynamic" /></p>
    <p>Clave <asp:TextBox ID="TextBoxClave" runat="server" TextMode="Password" MaxLength="100" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorClave" runat="server" ControlToValidate="TextBoxClave" ErrorMessage="Ingrese la clave" Display="Dynamic" /></p>
    <p><asp:LinkButton ID="LinkButtonIngresar" runat="server" OnClick="LinkButtonIngresar_Click">Ingresar</asp:LinkButton>
        <a href="Default.aspx">Volver</a></p>
    <asp:Label ID="LabelMensaje" runat="server" Visible="false" />
</asp:Content>
