<%@ Page Title="Tabla de aforo" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ReporteTablaAforo.aspx.cs" Inherits="IOTWebApp.ReporteTablaAforo" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Tabla de aforo</h3>
    <p>Tanque<br />
        <asp:DropDownList ID="DropDownListTanque" runat="server"></asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorTanque" runat="server" ControlToValidate="DropDownListTanque" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione" Display="Dynamic"></asp:CompareValidator></p>
    <p><asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
        <asp:Label ID="LabelMensaje" runat="server"></asp:Label></p>
    <rsweb:ReportViewer ID="ReportViewerPrincipal" runat="server" Width="100%"></rsweb:ReportViewer>
</asp:Content>
