<%@ Page Title="Usuarios" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="MenuUsuarios.aspx.cs" Inherits="IOTWebApp.MenuUsuarios" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Usuarios</h2>
    <p><a id="Usuarios" runat="server" href="Usuarios.aspx">Usuarios estación</a></p>
    <p><a id="RolesEstacion" runat="server" href="RolesEstacion.aspx">Roles estación</a></p>
</asp:Content>
