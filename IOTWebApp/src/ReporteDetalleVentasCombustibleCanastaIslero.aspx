<%@ Page Title="Detalle de ventas de combustible y canasta por vendedor" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ReporteDetalleVentasCombustibleCanastaIslero.aspx.cs" Inherits="IOTWebApp.ReporteDetalleVentasCombustibleCanastaIslero" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Detalle de ventas de combustible y canasta por vendedor</h3>
    <p>Fecha inicial (aaaa-mm-dd)<br />
        <asp:TextBox ID="TextBoxFechaInicial" runat="server"></asp:TextBox>
        <asp:Image ID="ImageCalendarioFechaInicial" runat="server" AlternateText="" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaInicial" runat="server" TargetControlID="TextBoxFechaInicial" PopupButtonID="ImageCalendarioFechaInicial" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFechaInicial" runat="server" ControlToValidate="TextBoxFechaInicial" ErrorMessage="Requerido" Display="Dynamic"></asp:RequiredFieldValidator>
        <asp:CompareValidator ID="CompareValidatorFechaInicial" runat="server" ControlToValidate="TextBoxFechaInicial" Type="Date" Operator="DataTypeCheck" ErrorMessage="Fecha no válida" Display="Dynamic"></asp:CompareValidator></p>
    <p>Fecha final (aaaa-mm-dd)<br />
        <asp:TextBox ID="TextBoxFechaFinal" runat="server"></asp:TextBox>
        <asp:Image ID="ImageCalendarioFechaFinal" runat="server" AlternateText="" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaFinal" runat="server" TargetControlID="TextBoxFechaFinal" PopupButtonID="ImageCalendarioFechaFinal" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFechaFinal" runat="server" ControlToValidate="TextBoxFechaFinal" ErrorMessage="Requerido" Display="Dynamic"></asp:RequiredFieldValidator>
        <asp:CompareValidator ID="CompareValidatorFechaFinalFormato" runat="server" ControlToValidate="TextBoxFechaFinal" Type="Date" Operator="DataTypeCheck" ErrorMessage="Fecha no válida" Display="Dynamic"></asp:CompareValidator>
        <asp:CompareValidator ID="CompareValidatorFechaFinalValor" runat="server" ControlToValidate="TextBoxFechaFinal" ControlToCompare="TextBoxFechaInicial" Type="Date" Operator="GreaterThanEqual" ErrorMessage="Debe ser posterior a la fecha inicial" Display="Dynamic"></asp:CompareValidator></p>
    <p>Vendedor<br />
        <asp:DropDownList ID="DropDownListIslero" runat="server"></asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorIslero" runat="server" ControlToValidate="DropDownListIslero" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione" Display="Dynamic"></asp:CompareValidator></p>
    <p><asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
        <asp:Label ID="LabelMensaje" runat="server"></asp:Label></p>
    <rsweb:ReportViewer ID="ReportViewerPrincipal" runat="server" Width="100%"></rsweb:ReportViewer>
</asp:Content>
