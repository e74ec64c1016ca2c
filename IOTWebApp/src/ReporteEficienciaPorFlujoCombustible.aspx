<%@ Page Title="Eficiencia por flujo de combustible" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ReporteEficienciaPorFlujoCombustible.aspx.cs" Inherits="IOTWebApp.ReporteEficienciaPorFlujoCombustible" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="https://www.gstatic.com/charts/loader.js"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Eficiencia por flujo de combustible</h3>
    <asp:Label ID="LabelMensaje" runat="server"></asp:Label>
    <div id="Chart_Reporte"></div>
    <asp:Literal ID="LiteralScripts_Reporte" runat="server"></asp:Literal>
    <asp:GridView ID="GridViewReporte" runat="server"></asp:GridView>
</asp:Content>
