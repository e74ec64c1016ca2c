<%@ Page Title="Soporte" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="InicioSoporte.aspx.cs" Inherits="IOTWebApp.InicioSoporte" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Soporte</h2>
    <p><a href="LogPaquetes.aspx">Log de paquetes</a></p>
    <p><a href="TransmisionMensajesTarjetaSky.aspx">Mensajes a tarjeta SKY</a></p>
    <p><a href="Transacciones.aspx">Transacciones</a></p>
    <p><a href="Prueba.aspx">Prueba</a></p>
</asp:Content>
