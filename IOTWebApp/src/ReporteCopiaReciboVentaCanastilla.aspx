<%@ Page Title="Copia recibo venta canastilla" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ReporteCopiaReciboVentaCanastilla.aspx.cs" Inherits="IOTWebApp.ReporteCopiaReciboVentaCanastilla" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Copia recibo venta canastilla</h3>
    <p><a href="VentasCanastilla.aspx">Volver a las ventas</a> <asp:Label ID="LabelMensaje" runat="server"></asp:Label></p>
    <rsweb:ReportViewer ID="ReportViewerPrincipal" runat="server" Width="100%"></rsweb:ReportViewer>
</asp:Content>
