<%@ Page Title="Reporte de corte" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ReporteCorte.aspx.cs" Inherits="IOTWebApp.ReporteCorte" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Reporte de corte</h3>
    <p>Fecha (aaaa-mm-dd)<br />
        <asp:TextBox ID="TextBoxFecha" runat="server"></asp:TextBox>
        <asp:Image ID="ImageCalendarioFecha" runat="server" AlternateText="" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFecha" runat="server" TargetControlID="TextBoxFecha" PopupButtonID="ImageCalendarioFecha" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFecha" runat="server" ControlToValidate="TextBoxFecha" ErrorMessage="Requerido" Display="Dynamic"></asp:RequiredFieldValidator>
        <asp:CompareValidator ID="CompareValidatorFecha" runat="server" ControlToValidate="TextBoxFecha" Type="Date" Operator="DataTypeCheck" ErrorMessage="Fecha no válida" Display="Dynamic"></asp:CompareValidator></p>
    <p>Hora del corte<br />
        <asp:DropDownList ID="DropDownListCorte" runat="server">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="00:00">00:00</asp:ListItem>
            <asp:ListItem Value="01:00">01:00</asp:ListItem>
            <asp:ListItem Value="02:00">02:00</asp:ListItem>
            <asp:ListItem Value="03:00">03:00</asp:ListItem>
            <asp:ListItem Value="04:00">04:00</asp:ListItem>
            <asp:ListItem Value="05:00">05:00</asp:ListItem>
            <asp:ListItem Value="06:00">06:00</asp:ListItem>
            <asp:ListItem Value="07:00">07:00</asp:ListItem>
            <asp:ListItem Value="08:00">08:00</asp:ListItem>
            <asp:ListItem Value="09:00">09:00</asp:ListItem>
            <asp:ListItem Value="10:00">10:00</asp:ListItem>
            <asp:ListItem Value="11:00">11:00</asp:ListItem>
            <asp:ListItem Value="12:00">12:00</asp:ListItem>
            <asp:ListItem Value="13:00">13:00</asp:ListItem>
            <asp:ListItem Value="14:00">14:00</asp:ListItem>
            <asp:ListItem Value="15:00">15:00</asp:ListItem>
            <asp:ListItem Value="16:00">16:00</asp:ListItem>
            <asp:ListItem Value="17:00">17:00</asp:ListItem>
            <asp:ListItem Value="18:00">18:00</asp:ListItem>
            <asp:ListItem Value="19:00">19:00</asp:ListItem>
            <asp:ListItem Value="20:00">20:00</asp:ListItem>
            <asp:ListItem Value="21:00">21:00</asp:ListItem>
            <asp:ListItem Value="22:00">22:00</asp:ListItem>
            <asp:ListItem Value="23:00">23:00</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorCorte" runat="server" ControlToValidate="DropDownListCorte" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione" Display="Dynamic"></asp:CompareValidator></p>
    <p><asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
        <asp:Label ID="LabelMensaje" runat="server"></asp:Label></p>
    <rsweb:ReportViewer ID="ReportViewerPrincipal" runat="server" Width="100%"></rsweb:ReportViewer>
</asp:Content>
