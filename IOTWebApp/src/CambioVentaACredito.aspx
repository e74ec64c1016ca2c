<%@ Page Title="Cambio venta a crédito" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="CambioVentaACredito.aspx.cs" Inherits="IOTWebApp.CambioVentaACredito" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Cambio de venta en efectivo a crédito</h3>
    <p>Recibo <asp:TextBox ID="TextBoxIdVentaLocal" runat="server" Width="90px"></asp:TextBox>
        Placa <asp:TextBox ID="TextBoxPlaca" runat="server" Width="90px" MaxLength="20"></asp:TextBox>
        Kilometraje <asp:TextBox ID="TextBoxKilometraje" runat="server" Width="90px"></asp:TextBox></p>
    <asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
    <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" Visible="false" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton>
    <asp:LinkButton ID="LinkButtonLimpiar" runat="server" CssClass="btn btn-info" Visible="false" OnClick="LinkButtonLimpiar_Click">Limpiar</asp:LinkButton>
    <asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
    <asp:Label ID="LabelMensaje" runat="server" Visible="false"></asp:Label>
    <asp:GridView ID="GridViewVentas" runat="server" AutoGenerateColumns="false" Visible="false">
        <Columns>
            <asp:BoundField DataField="IdVentaLocal" HeaderText="Recibo" />
            <asp:BoundField DataField="FechaFinal" HeaderText="Fecha" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            <asp:BoundField DataField="NombreProducto" HeaderText="Producto" />
            <asp:BoundField DataField="Volumen" HeaderText="Galones" DataFormatString="{0:n3}" />
            <asp:BoundField DataField="DineroNeto" HeaderText="Valor" DataFormatString="{0:n0}" />
            <asp:BoundField DataField="NombreTipoTransaccion" HeaderText="Tipo" />
        </Columns>
    </asp:GridView>
    <asp:GridView ID="GridViewVehiculos" runat="server" AutoGenerateColumns="false" Visible="false">
        <Columns>
            <asp:BoundField DataField="Placa" HeaderText="Vehículo" />
        </Columns>
    </asp:GridView>
</asp:Content>
