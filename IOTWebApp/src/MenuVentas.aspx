<%@ Page Title="Ventas combustible" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="MenuVentas.aspx.cs" Inherits="IOTWebApp.MenuVentas" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Ventas combustible</h3>
    <p><a id="Ventas" runat="server" href="Ventas.aspx">Ventas combustible</a></p>
    <p><a id="VentasRecuperadas" runat="server" href="VentasRecuperadas.aspx">Ventas recuperadas</a></p>
    <p><a id="Facturas" runat="server" href="Facturas.aspx">Facturas POS</a></p>
    <p><a id="FacturasElectronicas" runat="server" href="FacturasElectronicas.aspx">Facturas electrónicas</a></p>
    <p><a href="AutorizarVenta.aspx">Autorizar venta</a></p>
</asp:Content>
