<%@ Page Title="Flota local" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="MenuClientes.aspx.cs" Inherits="IOTWebApp.MenuClientes" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Flota local</h2>
    <p><a id="ClientesEDS" runat="server" href="ClientesEDS.aspx">Clientes</a></p>
    <p><a id="DescuentosClienteEDS" runat="server" href="DescuentosClienteEDS.aspx">Descuentos</a></p>
    <p><a id="CuentasClienteEDS" runat="server" href="CuentasClienteEDS.aspx">Cuentas</a></p>
    <p><a id="InsertarSaldoCuentaClienteEDS" runat="server" href="InsertarSaldoCuentaClienteEDS.aspx">Gestión saldo</a></p>
    <p><a id="Vehiculos" runat="server" href="Vehiculos.aspx">Vehículos</a></p>
    <p><a href="ActualizarRestriccionesEnLote.aspx">Restricciones de vehículos en lote</a></p>
    <p><a id="SubirVehiculosPorCuenta" runat="server" href="SubirVehiculosPorCuenta.aspx">Subir vehículos por cuenta</a></p>
    <p><a id="UsuariosPropietarioFlota" runat="server" href="UsuariosPropietarioFlota.aspx">Usuarios</a></p>
    <p><a id="CambioVentaACredito" runat="server" href="CambioVentaACredito.aspx">Cambio venta a crédito</a></p>
    <p><a id="MensajesDeErrorVentasCredito" runat="server" href="MensajesDeErrorVentasCredito.aspx">Autorizaciones rechazadas</a></p>
    <p><a id="ReporteDetalleMovimientoSaldoCuentaCliente" runat="server" href="ReporteDetalleMovimientoSaldoCuentaCliente.aspx">Movimiento saldo cuenta cliente</a></p>
    <p><a id="ReporteVentasCombustibleFlota" runat="server" href="ReporteVentasCombustibleFlota.aspx">Ventas combustible flota</a></p>
</asp:Content>
