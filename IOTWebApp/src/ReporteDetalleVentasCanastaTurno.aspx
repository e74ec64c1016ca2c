<%@ Page Title="Detalle de ventas de canasta por turno" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ReporteDetalleVentasCanastaTurno.aspx.cs" Inherits="IOTWebApp.ReporteDetalleVentasCanastaTurno" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Detalle de ventas de canasta por turno</h3>
    <p>Fecha del turno (aaaa-mm-dd)<br />
        <asp:TextBox ID="TextBoxFecha" runat="server"></asp:TextBox>
        <asp:Image ID="ImageCalendarioFecha" runat="server" AlternateText="" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaInicial" runat="server" TargetControlID="TextBoxFecha" PopupButtonID="ImageCalendarioFecha" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFecha" runat="server" ControlToValidate="TextBoxFecha" ErrorMessage="Requerido" Display="Dynamic" ValidationGroup="Turnos"></asp:RequiredFieldValidator>
        <asp:CompareValidator ID="CompareValidatorLatitud" runat="server" ControlToValidate="TextBoxFecha" Type="Date" Operator="DataTypeCheck" ErrorMessage="Fecha no válida" Display="Dynamic" ValidationGroup="Turnos"></asp:CompareValidator>
        <asp:LinkButton ID="LinkButtonObtenerTurnos" runat="server" CssClass="btn btn-info btn-sm" OnClick="LinkButtonObtenerTurnos_Click" ValidationGroup="Turnos">Obtener turnos</asp:LinkButton></p>
    <p>Turno<br />
        <asp:DropDownList ID="DropDownListTurno" runat="server"></asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorTurno" runat="server" ControlToValidate="DropDownListTurno" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione" Display="Dynamic"></asp:CompareValidator></p>
    <p><asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
        <asp:Label ID="LabelMensaje" runat="server"></asp:Label></p>
    <rsweb:ReportViewer ID="ReportViewerPrincipal" runat="server" Width="100%"></rsweb:ReportViewer>
</asp:Content>
