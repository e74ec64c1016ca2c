<%@ Page Title="Venta canastilla" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="VentaCanastilla.aspx.cs" Inherits="IOTWebApp.VentaCanastilla" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Venta de canastilla</h2>
    <p>Id <asp:TextBox ID="TextBoxId" runat="server" ReadOnly="true" Columns="8" />
        Recibo <asp:TextBox ID="TextBoxRecibo" runat="server" ReadOnly="true" Columns="8" />
        Fecha <asp:TextBox ID="TextBoxFecha" runat="server" ReadOnly="true" /></p>
    <p>Valor bruto <asp:TextBox ID="TextBoxValorBruto" runat="server" ReadOnly="true" Columns="12" />
        Descuento <asp:TextBox ID="TextBoxDescuento" runat="server" ReadOnly="true" Columns="12" />
        Impuesto <asp:TextBox ID="TextBoxImpuesto" runat="server" ReadOnly="true" Columns="12" />
        Valor neto <asp:TextBox ID="TextBoxValorNeto" runat="server" ReadOnly="true" Columns="12" /></p>
    <p>Identificación cliente <asp:TextBox ID="TextBoxIdentificacion" runat="server" MaxLength="30" />
        <asp:LinkButton ID="LinkButtonActualizarIdentificacion" runat="server" CssClass="btn btn-info" OnClick="LinkButtonActualizarIdentificacion_Click">Actualizar</asp:LinkButton></p>
    <p>Cliente <asp:TextBox ID="TextBoxCliente" runat="server" MaxLength="150" Columns="40" />
        <asp:LinkButton ID="LinkButtonActualizarCliente" runat="server" CssClass="btn btn-info" OnClick="LinkButtonActualizarCliente_Click">Actualizar</asp:LinkButton></p>
    <p>Islero <asp:TextBox ID="TextBoxIslero" runat="server" ReadOnly="true" Columns="40" /></p>
    <p>Anulada <asp:TextBox ID="TextBoxAnulada" runat="server" ReadOnly="true" Columns="6" />
        Fecha anulación <asp:TextBox ID="TextBoxFechaAnulada" runat="server" ReadOnly="true" />
        Responsable <asp:TextBox ID="TextBoxResponsable" runat="server" ReadOnly="true" />
        Motivo <asp:TextBox ID="TextBoxMotivo" runat="server" ReadOnly="true" Columns="40" /></p>
    <asp:Label ID="LabelMensaje" runat="server" />
    <h3>Productos</h3>
    <asp:GridView ID="GridViewDetallesVentaCanastilla" runat="server" AutoGenerateColumns="false" EmptyDataText="Sin productos.">
        <Columns>
            <asp:BoundField DataField="nombreProducto" HeaderText="Producto" />
            <asp:BoundField DataField="precioUnitario" HeaderText="Precio" DataFormatString="{0:0.##}" />
            <asp:BoundField DataField="cantidad" HeaderText="Cantidad" />
            <asp:BoundField DataField="impuesto" HeaderText="Impuesto" DataFormatString="{0:0.##}" />
            <asp:BoundField DataField="total" HeaderText="Total" DataFormatString="{0:0.##}" />
        </Columns>
    </asp:GridView>
    <h3>Pagos</h3>
    <asp:GridView ID="GridViewPagosVentaCanastilla" runat="server" AutoGenerateColumns="false" EmptyDataText="Sin pagos.">
        <Columns>
            <asp:BoundField DataField="idFormaPago" HeaderText="Forma de pago" />
            <asp:BoundField DataField="valor" HeaderText="Valor" DataFormatString="{0:0.##}" />
            <asp:BoundField DataField="referenciaPago" HeaderText="Referencia" />
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" OnClick="LinkButtonCancelar_Click">Volver</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonCopiaRecibo" runat="server" CssClass="btn btn-info" OnClick="LinkButtonCopiaRecibo_Click">Copia del recibo</asp:LinkButton></p>
</asp:Content>
