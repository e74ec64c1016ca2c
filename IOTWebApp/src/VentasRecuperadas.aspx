<%@ Page Title="Ventas recuperadas" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="VentasRecuperadas.aspx.cs" Inherits="IOTWebApp.VentasRecuperadas" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Ventas recuperadas</h3>
    Fecha (aaaa-mm-dd) <asp:TextBox ID="TextBoxFecha" runat="server" Width="100px"></asp:TextBox>
    <asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
    <asp:LinkButton ID="LinkButtonActualizar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonActualizar_Click">Actualizar</asp:LinkButton>
    <asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton>
    <asp:Label ID="LabelMensaje" runat="server" Visible="false"></asp:Label>
    <asp:GridView ID="GridViewVentas" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="IdVenta"
        OnPageIndexChanging="GridViewVentas_PageIndexChanging" OnRowCommand="GridViewVentas_RowCommand">
        <Columns>
            <asp:BoundField DataField="IdVentaLocal" HeaderText="Recibo" />
            <asp:BoundField DataField="FechaFinal" HeaderText="Fecha" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            <asp:BoundField DataField="NumeroPosicionLocal" HeaderText="Posición" />
            <asp:BoundField DataField="NombreProducto" HeaderText="Producto" />
            <asp:BoundField DataField="Volumen" HeaderText="Galones" DataFormatString="{0:n3}" />
            <asp:BoundField DataField="Dinero" HeaderText="Dinero" DataFormatString="{0:n0}" />
            <asp:BoundField DataField="Nombres" HeaderText="Islero" />
            <asp:ButtonField CommandName="Select" Text="Ver" />
        </Columns>
    </asp:GridView>
</asp:Content>
