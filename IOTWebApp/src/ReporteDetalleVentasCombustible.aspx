<%@ Page Title="Detalle de ventas de combustible" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ReporteDetalleVentasCombustible.aspx.cs" Inherits="IOTWebApp.ReporteDetalleVentasCombustible" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Detalle de ventas de combustible</h3>
    <p>Desde (aaaa-mm-dd hh:mm:ss) <input type="text" id="TexBoxFechaIni" runat="server" />
        Hasta <input type="text" id="TexBoxFechaFin" runat="server" /></p>
    <p><asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
        <asp:Label ID="LabelMensaje" runat="server"></asp:Label></p>
    <rsweb:ReportViewer ID="ReportViewerPrincipal" runat="server" Width="100%"></rsweb:ReportViewer>
</asp:Content>
