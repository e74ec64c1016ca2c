<%@ Page Title="Venta" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="Venta.aspx.cs" Inherits="IOTWebApp.Venta" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Venta</h3>
    <table>
        <tr><td>Id</td><td><asp:TextBox ID="TextBoxId" runat="server" ReadOnly="true"></asp:TextBox></td>
            <td>Recibo</td><td><asp:TextBox ID="TextBoxIdVentaLocal" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
        <tr><td>Fecha inicial</td><td><asp:TextBox ID="TextBoxFechaInicial" runat="server" ReadOnly="true"></asp:TextBox></td>
            <td>Fecha final</td><td><asp:TextBox ID="TextBoxFechaFinal" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
        <tr><td>Posición</td><td><asp:TextBox ID="TextBoxNumeroPosicionLocal" runat="server" ReadOnly="true"></asp:TextBox></td>
            <td>Producto</td><td><asp:TextBox ID="TextBoxNombreProducto" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
        <tr><td>Precio</td><td><asp:TextBox ID="TextBoxPrecio" runat="server" ReadOnly="true"></asp:TextBox></td>
            <td>Galones</td><td><asp:TextBox ID="TextBoxVolumen" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
        <tr><td>Dinero</td><td><asp:TextBox ID="TextBoxDinero" runat="server" ReadOnly="true"></asp:TextBox></td>
            <td>Descuento</td><td><asp:TextBox ID="TextBoxDescuento" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
        <tr><td>Dinero neto</td><td><asp:TextBox ID="TextBoxDineroNeto" runat="server" ReadOnly="true"></asp:TextBox></td>
            <td>Tipo transacción</td><td><asp:TextBox ID="TextBoxNombreTipoTransaccion" runat="server" ReadOnly="true"></asp:TextBox>
                <asp:LinkButton ID="LinkButtonAnularVenta" runat="server" CausesValidation="false" OnClick="LinkButtonAnularVenta_Click">Anular pago con datafono</asp:LinkButton></td></tr>
        <tr><td>Islero</td><td colspan="3"><asp:TextBox ID="TextBoxIslero" runat="server" ReadOnly="true" Width="320px"></asp:TextBox></td></tr>
        <tr><td>Placa</td><td colspan="3"><asp:TextBox ID="TextBoxPlaca" runat="server" MaxLength="20"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidatorPlaca" runat="server" ControlToValidate="TextBoxPlaca" ValidationGroup="Placa" ErrorMessage="Ingrese la placa" Display="Dynamic"></asp:RequiredFieldValidator>
                <asp:LinkButton ID="LinkButtonActualizarPlaca" runat="server" ValidationGroup="Placa" OnClick="LinkButtonActualizarPlaca_Click">Actualizar placa</asp:LinkButton></td></tr>
        <tr><td>Kilometraje</td><td colspan="3"><asp:TextBox ID="TextBoxKilometraje" runat="server"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidatorKilometraje" runat="server" ControlToValidate="TextBoxKilometraje" ValidationGroup="Kilometraje" ErrorMessage="Ingrese el kilometraje" Display="Dynamic"></asp:RequiredFieldValidator>
                <asp:RangeValidator ID="RangeValidatorKilometraje" runat="server" ControlToValidate="TextBoxKilometraje" ValidationGroup="Kilometraje" Type="Integer" MinimumValue="0" MaximumValue="9999999" ErrorMessage="Kilometraje no válido" Display="Dynamic"></asp:RangeValidator>
                <asp:LinkButton ID="LinkButtonActualizarKilometraje" runat="server" ValidationGroup="Kilometraje" OnClick="LinkButtonActualizarKilometraje_Click">Actualizar kilometraje</asp:LinkButton></td></tr>
    </table>
    <asp:Panel ID="PanelEsRecuperada" runat="server" Visible="false">
        <h4>Venta recuperada</h4>
        Valor a separar en otra venta <asp:TextBox ID="TextBoxValorARecuperar" runat="server"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorValorARecuperar" runat="server" ControlToValidate="TextBoxValorARecuperar" ValidationGroup="Recuperada" ErrorMessage="Ingrese el valor" Display="Dynamic"></asp:RequiredFieldValidator>
        <asp:RangeValidator ID="RangeValidatorValorARecuperar" runat="server" ControlToValidate="TextBoxValorARecuperar" ValidationGroup="Recuperada" Type="Double" MinimumValue="1" MaximumValue="1" ErrorMessage="Valor no válido" Display="Dynamic"></asp:RangeValidator>
        <asp:LinkButton ID="LinkButtonValorARecuperar" runat="server" ValidationGroup="Recuperada" OnClick="LinkButtonValorARecuperar_Click">Separar venta</asp:LinkButton>
        <asp:Label ID="LabelMensajeValorARecuperar" runat="server"></asp:Label>
    </asp:Panel>
    <asp:Panel ID="PanelPuntosColombia" runat="server" Visible="false">
        <h4>Puntos Colombia</h4>
        Puntos acumulados <asp:TextBox ID="TextBoxPuntosAcumulados" runat="server" ReadOnly="true"></asp:TextBox>
        <asp:LinkButton ID="LinkButtonCancelarAcumulacion" runat="server" CausesValidation="false" Visible="false" OnClick="LinkButtonCancelarAcumulacion_Click">Cancelar acumulación</asp:LinkButton><br />
        Puntos redimidos <asp:TextBox ID="TextBoxPuntosRedimidos" runat="server" ReadOnly="true"></asp:TextBox>
        <asp:LinkButton ID="LinkButtonCancelarRedencion" runat="server" CausesValidation="false" Visible="false" OnClick="LinkButtonCancelarRedencion_Click">Cancelar redención</asp:LinkButton>
        <asp:Label ID="LabelMensajePuntoscolombia" runat="server"></asp:Label>
    </asp:Panel>
    <p>
        <asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Volver</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonCopiaRecibo" runat="server" CssClass="btn btn-info" CausesValidation="false" OnClick="LinkButtonCopiaRecibo_Click">Copia recibo</asp:LinkButton>
    </p>
    <asp:Label ID="LabelMensaje" runat="server"></asp:Label>
</asp:Content>
