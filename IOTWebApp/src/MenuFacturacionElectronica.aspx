<%@ Page Title="Facturas electrónicas" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="MenuFacturacionElectronica.aspx.cs" Inherits="IOTWebApp.MenuFacturacionElectronica" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Facturas electrónicas</h3>
    <p><a id="FacturasElectronicas" runat="server" href="FacturasElectronicas.aspx">Facturas electrónicas (anular)</a></p>
    <p><a id="ReporteFacturasElectronicasTurno" runat="server" href="ReporteFacturasElectronicasTurno.aspx">Reporte facturas electrónicas por turno</a></p>
    <p><a id="ReporteFacturasElectronicasAnuladas" runat="server" href="ReporteFacturasElectronicasAnuladas.aspx">Reporte facturas electrónicas anuladas</a></p>
</asp:Content>
