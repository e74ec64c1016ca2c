<%@ Page Title="Reporte de corte del día" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ReporteCorteDia.aspx.cs" Inherits="IOTWebApp.ReporteCorteDia" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Reporte de corte del día</h3>
    <p>Fecha (aaaa-mm-dd)<br />
        <asp:TextBox ID="TextBoxFecha" runat="server" AutoPostBack="true" OnTextChanged="TextBoxFecha_TextChanged" CausesValidation="true" ValidationGroup="Fecha"></asp:TextBox>
        <asp:Image ID="ImageCalendarioFecha" runat="server" AlternateText="" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFecha" runat="server" TargetControlID="TextBoxFecha" PopupButtonID="ImageCalendarioFecha" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFecha" runat="server" ControlToValidate="TextBoxFecha" ErrorMessage="Requerido" Display="Dynamic" ValidationGroup="Fecha"></asp:RequiredFieldValidator>
        <asp:CompareValidator ID="CompareValidatorFecha" runat="server" ControlToValidate="TextBoxFecha" Type="Date" Operator="DataTypeCheck" ErrorMessage="Fecha no válida" Display="Dynamic" ValidationGroup="Fecha"></asp:CompareValidator></p>
    <p>Corte<br />
        <asp:DropDownList ID="DropDownListCorte" runat="server"></asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorCorte" runat="server" ControlToValidate="DropDownListCorte" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione" Display="Dynamic"></asp:CompareValidator></p>
    <p><asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
        <asp:Label ID="LabelMensaje" runat="server"></asp:Label></p>
    <rsweb:ReportViewer ID="ReportViewerPrincipal" runat="server" Width="100%"></rsweb:ReportViewer>
</asp:Content>
