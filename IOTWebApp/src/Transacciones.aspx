<%@ Page Title="Transacciones" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="Transacciones.aspx.cs" Inherits="IOTWebApp.Transacciones" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Transacciones</h2>
    <p><a href="ListarTransacciones.aspx">Transacciones con datáfono</a></p>
</asp:Content>
