<%@ Page Title="Mapeo EDS" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="MenuMapeoEDS.aspx.cs" Inherits="IOTWebApp.MenuMapeoEDS" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Mapeo EDS</h2>
    <p><a href="ModulosEstacion.aspx">Módulos de la estación</a></p>
    <p><a href="MapeoIslas.aspx">Islas</a></p>
    <p><a href="MapeoDispensadores.aspx">Dispensadores</a></p>
    <p><a href="MapeoPosiciones.aspx">Posiciones</a></p>
    <p><a href="MapeoTanques.aspx">Tanques</a></p>
    <p><a href="MapeoGrados.aspx">Grados</a></p>
    <p><a href="MapeoTerminales.aspx">Terminales</a></p>
    <p><a href="Terminales.aspx">Accesos rápidos de las terminales</a></p>
</asp:Content>
