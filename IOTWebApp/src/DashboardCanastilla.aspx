<%@ Page Title="Dashboard canastilla" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="DashboardCanastilla.aspx.cs" Inherits="IOTWebApp.DashboardCanastilla" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="https://www.gstatic.com/charts/loader.js"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Dashboard canastilla</h2>
    <p>Fecha <asp:TextBox ID="TextBoxFecha" runat="server" MaxLength="10" Columns="10" />
        <asp:Image ID="ImageCalendarioFecha" runat="server" Visible="false" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaInicial" runat="server" TargetControlID="TextBoxFecha" PopupButtonID="ImageCalendarioFecha" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFecha" runat="server" ControlToValidate="TextBoxFecha" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorLatitud" runat="server" ControlToValidate="TextBoxFecha" Operator="DataTypeCheck" Type="Date" ErrorMessage="Fecha no válida (aaaa-mm-dd)" Display="Dynamic" />
        <asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton></p>
    <h3>Unidades vendidas: <asp:Label ID="LabelCantidad" runat="server" /></h3>
    <div id="Chart_VentasEnCantidad"></div>
    <asp:Literal ID="LiteralScripts_VentasEnCantidad" runat="server" />
    <h3>Dinero: <asp:Label ID="LabelDinero" runat="server" /></h3>
    <div id="Chart_VentasEnDinero"></div>
    <asp:Literal ID="LiteralScripts_VentasEnDinero" runat="server" />
    <h3>Isleros</h3>
    <div id="Chart_TopIsleros"></div>
    <asp:Literal ID="LiteralScripts_TopIsleros" runat="server" />
</asp:Content>
