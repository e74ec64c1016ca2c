<%@ Page Title="Facturas de combustible" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="WebReporteFacturasCombustible.aspx.cs" Inherits="IOTWebApp.WebReporteFacturasCombustible" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Facturas de combustible</h3>
    <p>Número de factura <input type="text" id="TextBoxNumeroFactura" runat="server" /> o</p>
    <p>Desde (aaaa-mm-dd hh:mm:ss) <input type="text" id="TexBoxFechaIni" runat="server" />
        Hasta <input type="text" id="TexBoxFechaFin" runat="server" /></p>
    <p><asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
        <asp:Label ID="LabelMensaje" runat="server"></asp:Label></p>
    <rsweb:ReportViewer ID="ReportViewerPrincipal" runat="server" Width="100%"></rsweb:ReportViewer>
</asp:Content>
