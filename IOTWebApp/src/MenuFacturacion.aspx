<%@ Page Title="Facturas" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="MenuFacturacion.aspx.cs" Inherits="IOTWebApp.MenuFacturacion" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Facturas</h3>
    <p><a id="FacturasPOS" runat="server" href="Facturas.aspx">Facturas POS (anular, nota débito)</a></p>
    <p><a id="A1" runat="server" href="WebReporteFacturasCombustible.aspx">Reporte facturas combustible</a></p>
    <p><a id="A2" runat="server" href="ReporteFacturasAnuladas.aspx">Reporte facturas anuladas</a></p>
</asp:Content>
