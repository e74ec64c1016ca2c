<%@ Page Title="Módulos estación" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="ModulosEstacion.aspx.cs" Inherits="IOTWebApp.ModulosEstacion" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Módulos de la estación</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton></p>
    <p>Módulo <asp:TextBox ID="TextBoxFiltroModulo" runat="server" MaxLength="100" />
        <asp:LinkButton ID="LinkButtonFiltrar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonFiltrar_Click">Filtrar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonLimpiar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonLimpiar_Click">Limpiar</asp:LinkButton></p>
    <asp:GridView ID="GridViewModulosEstacion" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true" DataKeyNames="IdEstacion,IdModuloSKY" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewModulosEstacion_PageIndexChanging" OnRowCommand="GridViewModulosEstacion_RowCommand" OnRowDataBound="GridViewModulosEstacion_RowDataBound" OnSorting="GridViewModulosEstacion_Sorting">
        <Columns>
            <asp:ButtonField CommandName="Select" Text="Editar" />
            <asp:BoundField DataField="IdModuloSKY" HeaderText="Id" SortExpression="IdModuloSKY" />
            <asp:BoundField DataField="ModuloSKY" HeaderText="Módulo" SortExpression="ModuloSKY" />
            <asp:BoundField DataField="FechaInicioOperacion" HeaderText="Inicio operación" DataFormatString="{0:yyyy-MM-dd}" SortExpression="FechaInicioOperacion" />
            <asp:BoundField DataField="FechaVencimientoLicencia" HeaderText="Vencimiento licencia" DataFormatString="{0:yyyy-MM-dd}" SortExpression="FechaVencimientoLicencia" />
            <asp:BoundField DataField="Precio" HeaderText="Precio" DataFormatString="{0:0.##}" SortExpression="Precio" />
            <asp:BoundField DataField="Activo" HeaderText="Activo" SortExpression="Activo" />
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
</asp:Content>
