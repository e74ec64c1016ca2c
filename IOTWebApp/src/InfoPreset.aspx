<%@ Page Title="Preset enviado" Language="C#" MasterPageFile="~/Interna.Master" AutoEventWireup="true" CodeBehind="InfoPreset.aspx.cs" Inherits="IOTWebApp.InfoPreset" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Preset enviado</h2>
    <p>Dispensador <asp:RadioButton ID="RadioButtonNumeroDispensador" runat="server" /></p>
    <p>Posición <asp:RadioButton ID="RadioButtonPosocion" runat="server" /></p>
    <p>Producto <asp:RadioButton ID="RadioButtonFamiliaProducto" runat="server" /></p>
    <p>Tipo <asp:RadioButton ID="RadioButtonTipoProgramacion" runat="server" /></p>
    <p>Valor <asp:RadioButton ID="RadioButtonValor" runat="server" /></p>
    <p><a href="MenuTurno.aspx">Nueva venta</a></p>
</asp:Content>
