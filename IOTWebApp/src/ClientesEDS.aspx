<%@ Page Title="Clientes" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="ClientesEDS.aspx.cs" Inherits="IOTWebApp.ClientesEDS" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Clientes</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton></p>
    <p>Nombre <asp:TextBox ID="TextBoxFiltroNombre" runat="server" MaxLength="150" />
        <asp:LinkButton ID="LinkButtonFiltrar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonFiltrar_Click">Filtrar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonLimpiar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonLimpiar_Click">Limpiar</asp:LinkButton></p>
    <asp:GridView ID="GridViewClientesEDS" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true" DataKeyNames="IdClienteEDS" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewClientesEDS_PageIndexChanging" OnRowCommand="GridViewClientesEDS_RowCommand" OnRowDataBound="GridViewClientesEDS_RowDataBound" OnSorting="GridViewClientesEDS_Sorting">
        <Columns>
            <asp:BoundField DataField="IdClienteEDS" HeaderText="Id" SortExpression="IdClienteEDS" />
            <asp:BoundField DataField="Nombre" HeaderText="Nombre" SortExpression="Nombre" />
            <asp:BoundField DataField="NIT" HeaderText="NIT" SortExpression="NIT" />
            <asp:BoundField DataField="Direccion" HeaderText="Dirección" SortExpression="Direccion" />
            <asp:BoundField DataField="Telefono" HeaderText="Teléfono" SortExpression="Telefono" />
            <asp:BoundField DataField="Contacto" HeaderText="Contacto" SortExpression="Contacto" />
            <asp:BoundField DataField="Email" HeaderText="Email" SortExpression="Email" />
            <asp:BoundField DataField="Activo" HeaderText="Activo" SortExpression="Activo" />
            <asp:ButtonField CommandName="Select" Text="Editar" />
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
</asp:Content>
