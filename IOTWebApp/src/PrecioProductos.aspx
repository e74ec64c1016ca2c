<%@ Page Title="Precios actuales" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="PrecioProductos.aspx.cs" Inherits="IOTWebApp.PrecioProductos" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Precios actuales EDS</h2>
    <asp:GridView ID="GridViewPrecioProducto" runat="server" AutoGenerateColumns="false" DataKeyNames="idPrecioProducto" EmptyDataText="No hay registros." OnRowCommand="GridViewPrecioProducto_RowCommand">
        <Columns>
            <asp:ButtonField CommandName="Select" Text="Horas felices" />
            <asp:BoundField DataField="familiaProducto" HeaderText="Producto" />
            <asp:BoundField DataField="nivelPrecio" HeaderText="Nivel de precio" />
            <asp:BoundField DataField="precio" HeaderText="Precio" DataFormatString="{0:0.##}" />
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
</asp:Content>
