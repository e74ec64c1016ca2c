<%@ Page Title="Reportes" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="MenuReportes.aspx.cs" Inherits="IOTWebApp.MenuReportes" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Reportes</h2>
    <h4>Combustible</h4>
    <p><a id="ReporteLecturasElectronicas" runat="server" href="ReporteLecturasElectronicas.aspx">Lecturas electrónicas</a></p>
    <p><a id="ReporteDetalleVentasCombustible" runat="server" href="ReporteDetalleVentasCombustible.aspx">Ventas combustible</a></p>
    <p><a id="ReporteComprobanteDiarioVentasCombustible" runat="server" href="ReporteComprobanteDiarioVentasCombustible.aspx">Comprobante diario ventas combustible</a></p>
    <p><a id="ReporteEficienciaPorFlujoCombustible" runat="server" href="ReporteEficienciaPorFlujoCombustible.aspx">Eficiencia por flujo combustible</a></p>
    <p><a id="ReporteProximosServiciosDispensadores" runat="server" href="ReporteProximosServiciosDispensadores.aspx">Mantenimiento dispensadores</a></p>
    <p><a id="ReporteCalibraciones" runat="server" href="ReporteCalibraciones.aspx">Calibraciones</a></p>
    <asp:Panel ID="PanelReporteriaCompleta" runat="server" Visible="false">
        <h4>Reportería completa</h4>
        <p><a id="ReporteResumenVentasEDS" runat="server" href="ReporteResumenVentasEDS.aspx">Resumen ventas estación</a></p>
        <p><a id="ReporteVentasCombustibleIslero" runat="server" href="ReporteVentasCombustibleIslero.aspx">Ventas combustible por islero</a></p>
        <p><a id="ReporteDetalleVentasCombustibleIslero" runat="server" href="ReporteDetalleVentasCombustibleIslero.aspx">Detalle ventas combustible por islero</a></p>
        <p><a id="ReporteResumenVentasEDSPorDia" runat="server" href="ReporteResumenVentasEDSPorDia.aspx">Resumen ventas estación por turnos</a></p>
        <p><a id="ReporteDetalleVentasCombustibleCanastaIslero" runat="server" href="ReporteDetalleVentasCombustibleCanastaIslero.aspx">Ventas combustible y canasta por islero</a></p>
        <p><a id="ReporteCorte" runat="server" href="ReporteCorte.aspx">Corte</a></p>
        <p><a id="ReporteCorteDia" runat="server" href="ReporteCorteDia.aspx">Corte programado día</a></p>
        <p><a id="ReporteConsolidadoTurno" runat="server" href="ReporteConsolidadoTurno.aspx">Turno</a></p>
        <p><a id="ReporteDetalleVentasCanastaTurno" runat="server" href="ReporteDetalleVentasCanastaTurno.aspx">Canasta turno</a></p>
    </asp:Panel>
    <asp:Panel ID="PanelCanastilla" runat="server" Visible="false">
        <h4>Canastilla</h4>
        <p><a id="ReporteComprobanteDiarioVentasCanasta" runat="server" href="ReporteComprobanteDiarioVentasCanasta.aspx">Comprobante diario ventas canasta</a></p>
        <p><a id="ReporteVentasCanastillaFechas" runat="server" href="ReporteVentasCanastillaFechas.aspx">Ventas canasta por fechas</a></p>
    </asp:Panel>
    <asp:Panel ID="PanelClientesEDS" runat="server" Visible="false">
        <h4>Flota local</h4>
        <p><a id="ReporteDetalleMovimientoSaldoCuentaCliente" runat="server" href="ReporteDetalleMovimientoSaldoCuentaCliente.aspx">Movimiento saldo cuenta cliente</a></p>
        <p><a id="ReporteVentasCombustibleFlota" runat="server" href="ReporteVentasCombustibleFlota.aspx">Ventas combustible flota</a></p>
    </asp:Panel>
    <asp:Panel ID="PanelInventarioCombustible" runat="server" Visible="false">
        <h4>Inventario combustible</h4>
        <p><a id="ReporteConciliacionInventarioCombustible" runat="server" href="ReporteConciliacionInventarioCombustible.aspx">Conciliación inventario combustible</a></p>
        <p><a id="ReporteTablaAforo" runat="server" href="ReporteTablaAforo.aspx">Tabla de aforo</a></p>
    </asp:Panel>
    <asp:Panel ID="PanelPuntored" runat="server">
        <h4>PuntoRed</h4>
        <p><a id="ReporteConsolidadoPuntored" runat="server" href="ReporteConsolidadoPuntored.aspx">Reporte consolidado PuntoRed</a></p>
    </asp:Panel>
    <asp:Panel ID="Panel1" runat="server">
        <h4>Mercado Pago</h4>
        <p><a id="ReporteVentasMercadoPago" runat="server" href="ReporteVentasMercadoPago.aspx">Ventas Mercado Pago</a></p>
    </asp:Panel>
</asp:Content>
