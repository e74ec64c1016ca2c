<%@ Page Title="Ventas canastilla por fechas" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ReporteVentasCanastillaFechas.aspx.cs" Inherits="IOTWebApp.ReporteVentasCanastillaFechas" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Ventas canastilla por fechas</h3>
    <p>Desde (aaaa-mm-dd hh:mm:ss) <input type="text" id="TextBoxFechaInicial" runat="server" />
        Hasta <input type="text" id="TextBoxFechaFinal" runat="server" /></p>
    <p>Islas</p>
    <asp:CheckBoxList ID="IslasList" runat="server" RepeatDirection="Horizontal"></asp:CheckBoxList>
    <p><asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton></p>
    <div id="ErrorMsg" runat="server" class="alert alert-danger"></div>
    <rsweb:ReportViewer ID="ReportViewerPrincipal" runat="server" Width="100%"></rsweb:ReportViewer>
</asp:Content>
