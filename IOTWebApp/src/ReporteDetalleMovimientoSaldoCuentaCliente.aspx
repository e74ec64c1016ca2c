<%@ Page Title="Movimiento saldo cuenta cliente" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ReporteDetalleMovimientoSaldoCuentaCliente.aspx.cs" Inherits="IOTWebApp.ReporteDetalleMovimientoSaldoCuentaCliente" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Movimiento saldo cuenta cliente</h3>
    <p>Cliente <asp:DropDownList ID="DropDownListClienteEDS" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListClienteEDS_SelectedIndexChanged"></asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorClienteEDS" runat="server" ControlToValidate="DropDownListClienteEDS" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione" Display="Dynamic"></asp:CompareValidator></p>
    <p>Cuenta <asp:DropDownList ID="DropDownListCuentaClienteEDS" runat="server"></asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorCuentaClienteEDS" runat="server" ControlToValidate="DropDownListCuentaClienteEDS" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione" Display="Dynamic"></asp:CompareValidator></p>
    <p>Desde (aaaa-mm-dd hh:mm:ss) <input type="text" id="TexBoxFechaInicial" runat="server" />
        Hasta <input type="text" id="TexBoxFechaFinal" runat="server" /></p>
    <p><asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
        <asp:Label ID="LabelMensaje" runat="server"></asp:Label></p>
    <rsweb:ReportViewer ID="ReportViewerPrincipal" runat="server" Width="100%"></rsweb:ReportViewer>
</asp:Content>
