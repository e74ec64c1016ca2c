<%@ Page Title="Turno" Language="C#" MasterPageFile="~/Interna.Master" AutoEventWireup="true" CodeBehind="MenuTurno.aspx.cs" Inherits="IOTWebApp.MenuTurno" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Dispensadores del turno</h2>
    <asp:RadioButtonList ID="RadioButtonListDispensadores" runat="server" RepeatDirection="Horizontal" />
    <p><asp:Button ID="ButtonVentaEfectivo" runat="server" Text="Venta efectivo" OnClick="ButtonVentaEfectivo_Click" />
        <asp:Button ID="ButtonAutorizacionVenta" runat="server" Text="Autorización venta" OnClick="ButtonAutorizacionVenta_Click" /></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
