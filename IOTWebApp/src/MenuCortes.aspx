<%@ Page Title="Cortes" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="MenuCortes.aspx.cs" Inherits="IOTWebApp.MenuCortes" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Cortes</h2>
    <p><a id="CortesProgramados" runat="server" href="CortesProgramados.aspx">Programación de cortes</a></p>
</asp:Content>
