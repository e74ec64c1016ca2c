<%@ Page Title="Canastilla" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="Menu_Canastilla.master.cs" Inherits="IOTWebApp.MenuCanastilla" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Canastilla</h2>
    <div class="menu">
        <a id="DashBoardCanastilla" runat="server" href="DashboardCanastilla.aspx">Dashboard</a>
        <a id="VentasCanastilla" runat="server" href="VentasCanastilla.aspx">Ventas</a>
        <a id="AnularVentaCanastilla" runat="server" href="AnularVentaCanastilla.aspx">Anular venta</a>
        <a id="ProductosCanastilla" runat="server" href="ProductosCanastilla.aspx">Productos</a>
        <a href="CategoriasProductoCanastilla.aspx">Categorías</a>
        <a href="BodegaCanasta.aspx">Bodegas</a>
        <a id="SubirProductosCanastilla" runat="server" href="SubirProductosCanastilla.aspx">Subir productos (Excel)</a>
        <a href="CargueMasivoCanastilla.aspx">Cargue masivo (csv)</a>
    </div>
</asp:Content>
