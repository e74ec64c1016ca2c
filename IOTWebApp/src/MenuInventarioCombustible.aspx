<%@ Page Title="Inventario combustible" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="MenuInventarioCombustible.aspx.cs" Inherits="IOTWebApp.MenuInventarioCombustible" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Inventario combustible</h2>
    <p><a href="AlturasTanque.aspx">Alturas de tanque</a></p>
    <p><a href="MovimientosTanque.aspx">Movimientos de tanque</a></p>
    <p><a href="InsertarTablaAforo.aspx">Tabla de aforo</a></p>
</asp:Content>
