<%@ Page Title="Resumen de ventas EDS por turnos" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ReporteResumenVentasEDSPorDia.aspx.cs" Inherits="IOTWebApp.ReporteResumenVentasEDSPorDia" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Resumen de ventas EDS por turnos</h3>
    <p>Fecha del turno de apertura (aaaa-mm-dd)<br />
        <asp:TextBox ID="TextBoxFecha" runat="server"></asp:TextBox>
        <asp:Image ID="ImageCalendarioFecha" runat="server" AlternateText="" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaInicial" runat="server" TargetControlID="TextBoxFecha" PopupButtonID="ImageCalendarioFecha" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFecha" runat="server" ControlToValidate="TextBoxFecha" ErrorMessage="Requerido" Display="Dynamic" ValidationGroup="Turnos"></asp:RequiredFieldValidator>
        <asp:CompareValidator ID="CompareValidatorLatitud" runat="server" ControlToValidate="TextBoxFecha" Type="Date" Operator="DataTypeCheck" ErrorMessage="Fecha no válida" Display="Dynamic" ValidationGroup="Turnos"></asp:CompareValidator>
        <asp:LinkButton ID="LinkButtonObtenerTurnos" runat="server" CssClass="btn btn-info btn-sm" OnClick="LinkButtonObtenerTurnos_Click" ValidationGroup="Turnos">Obtener turnos</asp:LinkButton></p>
    <p>Turno de apertura<br />
        <asp:DropDownList ID="DropDownListTurnoApertura" runat="server"></asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorTurnoApertura" runat="server" ControlToValidate="DropDownListTurnoApertura" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione" Display="Dynamic"></asp:CompareValidator></p>
    <p>Fecha del turno de cierre (aaaa-mm-dd)<br />
        <asp:TextBox ID="TextBoxFecha1" runat="server"></asp:TextBox>
        <asp:Image ID="ImageCalendarioFecha1" runat="server" AlternateText="" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaFinal" runat="server" TargetControlID="TextBoxFecha1" PopupButtonID="ImageCalendarioFecha1" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFecha1" runat="server" ControlToValidate="TextBoxFecha1" ErrorMessage="Requerido" Display="Dynamic" ValidationGroup="Turnos1"></asp:RequiredFieldValidator>
        <asp:CompareValidator ID="CompareValidatorLatitud1" runat="server" ControlToValidate="TextBoxFecha1" Type="Date" Operator="DataTypeCheck" ErrorMessage="Fecha no válida" Display="Dynamic" ValidationGroup="Turnos1"></asp:CompareValidator>
        <asp:LinkButton ID="LinkButtonObtenerTurnos1" runat="server" CssClass="btn btn-info btn-sm" OnClick="LinkButtonObtenerTurnos1_Click" ValidationGroup="Turnos1">Obtener turnos</asp:LinkButton></p>
    <p>Turno de cierre<br />
        <asp:DropDownList ID="DropDownListTurnoCierre" runat="server"></asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorTurnoCierre" runat="server" ControlToValidate="DropDownListTurnoCierre" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione" Display="Dynamic"></asp:CompareValidator></p>
    <p><asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
        <asp:Label ID="LabelMensaje" runat="server"></asp:Label></p>
    <rsweb:ReportViewer ID="ReportViewerPrincipal" runat="server" Width="100%"></rsweb:ReportViewer>
</asp:Content>
