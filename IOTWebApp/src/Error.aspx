<%@ Page Title="Error" Language="C#" MasterPageFile="~/Externa.Master" AutoEventWireup="true" CodeBehind="Error.aspx.cs" Inherits="IOTWebApp.Error" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Ocurrió un error</h2>
    <p>No fue posible completar la operación. Si la sesión expiró, ingrese de nuevo.</p>
    <p><a href="Default.aspx">Ir al ingreso</a> &nbsp; <a href="Home.aspx">Ir al inicio</a></p>
</asp:Content>
