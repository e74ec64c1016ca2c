<%@ Page Title="Dashboard" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="Dashboard.aspx.cs" Inherits="IOTWebApp.Dashboard" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="https://www.gstatic.com/charts/loader.js"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Dashboard <asp:Label ID="LabelFecha" runat="server" /></h2>
    <p><asp:LinkButton ID="LinkButtonActualizar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonActualizar_Click">Actualizar</asp:LinkButton>
        <a href="DashboardAnt.aspx">Dashboard diario</a></p>
    <h3>Inventario de combustible</h3>
    <div id="Chart_PorcentajeVariacionInventarioCombustible"></div>
    <asp:Literal ID="LiteralScripts_PorcentajeVariacionInventarioCombustible" runat="server" />
    <div id="Chart_PorcentajeVariacionAcumuladaInventarioCombustible"></div>
    <asp:Literal ID="LiteralScripts_PorcentajeVariacionAcumuladaInventarioCombustible" runat="server" />
    <asp:Literal ID="LiteralScripts_VolumenCombustible" runat="server" />
    <div id="Chart_AlturaAguaTanques"></div>
    <asp:Literal ID="LiteralScripts_AlturaAguaTanques" runat="server" />
    <div id="Chart_EstimacionDiasInventarioCombustible"></div>
    <asp:Literal ID="LiteralScripts_EstimacionDiasInventarioCombustible" runat="server" />
    <asp:GridView ID="GridViewResumenEstimacionDiasInventarioCombustible" runat="server" />
    <h3>Ventas de combustible</h3>
    <p>Transacciones: <asp:Label ID="LabelVentasCombustibleEnTransacciones" runat="server" />
        Dinero: <asp:Label ID="LabelVentasCombustibleEnDinero" runat="server" />
        Volumen: <asp:Label ID="LabelVentasCombustibleEnVolumen" runat="server" /></p>
    <div id="Chart_VentasCombustibleEnTransacciones"></div>
    <asp:Literal ID="LiteralScripts_VentasCombustibleEnTransacciones" runat="server" />
    <div id="Chart_VentasCombustiblePorFormaPago"></div>
    <asp:Literal ID="LiteralScripts_VentasCombustiblePorFormaPago" runat="server" />
    <div id="Chart_VentasCombustibleEnVolumen"></div>
    <asp:Literal ID="LiteralScripts_VentasCombustibleEnVolumen" runat="server" />
    <div id="Chart_VentasCombustiblePorIslero"></div>
    <asp:Literal ID="LiteralScripts_VentasCombustiblePorIslero" runat="server" />
    <div id="Chart_VentasCombustiblePorPosicion"></div>
    <asp:Literal ID="LiteralScripts_VentasCombustiblePorPosicion" runat="server" />
    <div id="Chart_VentasCombustiblePorCliente"></div>
    <asp:Literal ID="LiteralScripts_VentasCombustiblePorCliente" runat="server" />
    <div id="Chart_CumplimientoMetaVentaCombustible"></div>
    <asp:Literal ID="LiteralScripts_CumplimientoMetaVentaCombustible" runat="server" />
</asp:Content>
