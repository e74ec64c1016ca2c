<%@ Page Title="Precios" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="MenuPrecios.aspx.cs" Inherits="IOTWebApp.MenuPrecios" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Precios</h2>
    <p><a id="PreciosProductos" runat="server" href="PrecioProductos.aspx">Precios actuales EDS</a></p>
    <p><a id="PreciosProductoProgramado" runat="server" href="PreciosProductoProgramados.aspx">Programación de precios</a></p>
</asp:Content>
