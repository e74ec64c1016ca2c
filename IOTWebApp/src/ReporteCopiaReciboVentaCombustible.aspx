<%@ Page Title="Copia de recibo de venta de combustible" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ReporteCopiaReciboVentaCombustible.aspx.cs" Inherits="IOTWebApp.ReporteCopiaReciboVentaCombustible" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Copia de recibo de venta de combustible</h3>
    <asp:Label ID="LabelMensaje" runat="server"></asp:Label>
    <rsweb:ReportViewer ID="ReportViewerPrincipal" runat="server" Width="100%"></rsweb:ReportViewer>
</asp:Content>
