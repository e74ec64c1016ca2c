<%@ Page Title="Productos bodega" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ProductosBodega.aspx.cs" Inherits="IOTWebApp.ProductosBodega" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Productos de la bodega</h2>
    <p><a href="BodegaCanasta.aspx">Bodegas</a>
        <asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar bodega</asp:LinkButton></p>
    <asp:GridView ID="GridViewProductos" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" EmptyDataText="La bodega no tiene productos." OnPageIndexChanging="GridViewProductos_PageIndexChanging" OnRowCommand="GridViewProductos_RowCommand" OnRowDataBound="GridViewProductos_RowDataBound">
        <Columns>
            <asp:BoundField DataField="IdProducto" HeaderText="Id" />
            <asp:BoundField DataField="Nombre" HeaderText="Producto" />
            <asp:BoundField DataField="StockMinimo" HeaderText="Mínimo" />
            <asp:BoundField DataField="StockMaximo" HeaderText="Máximo" />
            <asp:BoundField DataField="Activo" HeaderText="Activo" />
            <asp:BoundField DataField="StockActual" HeaderText="Existencia" />
            <asp:TemplateField HeaderText="Ajuste">
                <ItemTemplate>
                    <asp:TextBox ID="txtNumElementos" runat="server" Columns="5" />
                    <asp:LinkButton ID="LinkButtonAumentar" runat="server" CommandName="Aumentar" CommandArgument='<%# Eval("IdProducto") + "|" + Eval("IdBodega") + "|" + Eval("IdProducto") + "|0" %>'>Aumentar</asp:LinkButton>
                    <asp:LinkButton ID="LinkButtonDisminuir" runat="server" CommandName="Disminuir" CommandArgument='<%# Eval("IdProducto") + "|" + Eval("IdBodega") + "|" + Eval("IdProducto") + "|0" %>'>Disminuir</asp:LinkButton>
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
