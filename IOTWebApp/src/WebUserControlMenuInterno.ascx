<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="WebUserControlMenuInterno.ascx.cs" Inherits="IOTWebApp.WebUserControlMenuInterno" %>
<div class="menu-interno">
    <span>Islero: </span><asp:Label ID="LabelIslero" runat="server"></asp:Label>
    &nbsp;|&nbsp;<a href="LogOut.aspx">Salir</a>
</div>
