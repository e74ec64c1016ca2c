<%@ Page Title="Categorías canastilla" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="CategoriasProductoCanastilla.aspx.cs" Inherits="IOTWebApp.CategoriasProductoCanastilla" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Categorías de productos de canastilla</h2>
    <p><a href="MenuCanastilla.aspx">Canastilla</a>
        <asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton></p>
    <p>Nombre <asp:TextBox ID="TextBoxFiltroNombreCategoria" runat="server" MaxLength="100" />
        <asp:LinkButton ID="LinkButtonFiltrar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonFiltrar_Click">Filtrar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonLimpiar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonLimpiar_Click">Limpiar</asp:LinkButton></p>
    <asp:GridView ID="GridViewCategoriasProductoCanastilla" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true" DataKeyNames="IdCategoriaProducto" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewCategoriasProductoCanastilla_PageIndexChanging" OnRowCommand="GridViewCategoriasProductoCanastilla_RowCommand" OnRowDataBound="GridViewCategoriasProductoCanastilla_RowDataBound" OnSorting="GridViewCategoriasProductoCanastilla_Sorting">
        <Columns>
            <asp:BoundField DataField="IdCategoriaProducto" HeaderText="Id" SortExpression="IdCategoriaProducto" />
            <asp:BoundField DataField="NombreCategoria" HeaderText="Categoría" SortExpression="NombreCategoria" />
            <asp:BoundField DataField="Activo" HeaderText="Activo" SortExpression="Activo" />
            <asp:ButtonField CommandName="Select" Text="Editar" />
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
</asp:Content>
