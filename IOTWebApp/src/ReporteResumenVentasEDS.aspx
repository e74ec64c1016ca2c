<%@ Page Title="Resumen de ventas EDS" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ReporteResumenVentasEDS.aspx.cs" Inherits="IOTWebApp.ReporteResumenVentasEDS" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Resumen de ventas EDS</h3>
    <p>Desde (aaaa-mm-dd hh:mm:ss) <input type="text" id="TexBoxFechaIni" runat="server" />
        Hasta <input type="text" id="TexBoxFechaFin" runat="server" /></p>
    <p><asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
        <asp:Label ID="LabelMensaje" runat="server"></asp:Label></p>
    <rsweb:ReportViewer ID="ReportViewerPrincipal" runat="server" Width="100%"></rsweb:ReportViewer>
    <rsweb:ReportViewer ID="ReportViewer1" runat="server" Visible="false"></rsweb:ReportViewer>
</asp:Content>
