<%@ Page Title="Ventas combustible flota" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ReporteVentasCombustibleFlota.aspx.cs" Inherits="IOTWebApp.ReporteVentasCombustibleFlota" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Ventas combustible flota</h3>
    <p>Cliente <ajaxToolkit:ComboBox ID="ComboBoxClienteEDS" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ComboBoxClienteEDS_SelectedIndexChanged"></ajaxToolkit:ComboBox>
        <asp:CompareValidator ID="CompareValidatorClienteEDS" runat="server" ControlToValidate="ComboBoxClienteEDS" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione" Display="Dynamic"></asp:CompareValidator></p>
    <p>Placa <ajaxToolkit:ComboBox ID="ComboBoxPlaca" runat="server"></ajaxToolkit:ComboBox>
        <asp:CompareValidator ID="CompareValidatorPlaca" runat="server" ControlToValidate="ComboBoxPlaca" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione" Display="Dynamic"></asp:CompareValidator></p>
    <p>Desde (aaaa-mm-dd hh:mm:ss) <input type="text" id="TexBoxFechaIni" runat="server" />
        Hasta <input type="text" id="TexBoxFechaFin" runat="server" /></p>
    <p><asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
        <asp:Label ID="LabelMensaje" runat="server"></asp:Label></p>
    <rsweb:ReportViewer ID="ReportViewerPrincipal" runat="server" Width="100%"></rsweb:ReportViewer>
</asp:Content>
