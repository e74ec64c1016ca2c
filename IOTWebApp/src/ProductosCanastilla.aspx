<%@ Page Title="Productos canastilla" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="ProductosCanastilla.aspx.cs" Inherits="IOTWebApp.ProductosCanastilla" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Productos de canastilla</h2>
    <p><a href="MenuCanastilla.aspx">Canastilla</a>
        <asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton></p>
    <p>Categoría <ajaxToolkit:ComboBox ID="ComboBoxCategoriaProductoCanastilla" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ComboBoxCategoriaProductoCanastilla_SelectedIndexChanged" />
        Nombre <asp:TextBox ID="TextBoxFiltroNombre" runat="server" MaxLength="150" />
        <asp:LinkButton ID="LinkButtonFiltrar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonFiltrar_Click">Filtrar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonLimpiar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonLimpiar_Click">Limpiar</asp:LinkButton></p>
    <asp:GridView ID="GridViewProductosCanastilla" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true" DataKeyNames="IdProducto" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewProductosCanastilla_PageIndexChanging" OnRowCommand="GridViewCategoriasProductoCanastilla_RowCommand" OnRowDataBound="GridViewProductosCanastilla_RowDataBound" OnSorting="GridViewProductosCanastilla_Sorting">
        <Columns>
            <asp:BoundField DataField="IdProducto" HeaderText="Id" SortExpression="IdProducto" />
            <asp:BoundField DataField="CodigoSistema" HeaderText="Código sistema" SortExpression="CodigoSistema" />
            <asp:BoundField DataField="Nombre" HeaderText="Producto" SortExpression="Nombre" />
            <asp:BoundField DataField="NombreCategoriaProducto" HeaderText="Categoría" SortExpression="NombreCategoriaProducto" />
            <asp:BoundField DataField="Precio" HeaderText="Precio" DataFormatString="{0:0.##}" SortExpression="Precio" />
            <asp:BoundField DataField="Impuesto" HeaderText="Impuesto" DataFormatString="{0:0.##}" SortExpression="Impuesto" />
            <asp:BoundField DataField="Activo" HeaderText="Activo" SortExpression="Activo" />
            <asp:BoundField DataField="ControlInventario" HeaderText="Control inventario" SortExpression="ControlInventario" />
            <asp:ButtonField CommandName="Select" Text="Editar" />
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="LinkButtonAsignarBodega" runat="server" CommandName="AsignarBodega" CommandArgument='<%# Eval("IdProducto") %>'>Bodegas</asp:LinkButton></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" Visible="false" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
</asp:Content>
