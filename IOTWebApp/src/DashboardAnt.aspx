<%@ Page Title="Dashboard diario" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="DashboardAnt.aspx.cs" Inherits="IOTWebApp.DashboardAnt" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="https://www.gstatic.com/charts/loader.js"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Dashboard diario</h2>
    <p>Fecha <asp:TextBox ID="TextBoxFecha" runat="server" MaxLength="10" Columns="10" />
        <asp:Image ID="ImageCalendarioFecha" runat="server" Visible="false" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaInicial" runat="server" TargetControlID="TextBoxFecha" PopupButtonID="ImageCalendarioFecha" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFecha" runat="server" ControlToValidate="TextBoxFecha" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorLatitud" runat="server" ControlToValidate="TextBoxFecha" Operator="DataTypeCheck" Type="Date" ErrorMessage="Fecha no válida (aaaa-mm-dd)" Display="Dynamic" />
        <asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton></p>
    <h3>Ventas: <asp:Label ID="LabelCantidad" runat="server" /></h3>
    <div id="Chart_VentasEnCantidad"></div>
    <asp:Literal ID="LiteralScripts_VentasEnCantidad" runat="server" />
    <h3>Dinero: <asp:Label ID="LabelDinero" runat="server" /></h3>
    <div id="Chart_VentasEnDinero"></div>
    <asp:Literal ID="LiteralScripts_VentasEnDinero" runat="server" />
    <div id="Chart_VentasPorFormaPago"></div>
    <asp:Literal ID="LiteralScripts_VentasPorFormaPago" runat="server" />
    <h3>Volumen: <asp:Label ID="LabelVolumen" runat="server" /></h3>
    <div id="Chart_VentasEnVolumen"></div>
    <asp:Literal ID="LiteralScripts_VentasEnVolumen" runat="server" />
    <h3>Ventas por hora</h3>
    <div id="Chart_ComportamientoVentasPorHoras"></div>
    <asp:Literal ID="LiteralScripts_ComportamientoVentasPorHoras" runat="server" />
    <h3>Isleros y posiciones</h3>
    <div id="Chart_TopIsleros"></div>
    <asp:Literal ID="LiteralScripts_TopIsleros" runat="server" />
    <div id="Chart_TopPosiciones"></div>
    <asp:Literal ID="LiteralScripts_TopPosiciones" runat="server" />
    <h3>Tanques</h3>
    <asp:GridView ID="GridViewTanques" runat="server" />
</asp:Content>
