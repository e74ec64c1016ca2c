<%@ Page Title="Vendedores" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="Vendedores.aspx.cs" Inherits="IOTWebApp.Vendedores" EnableEventValidation="false" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Vendedores</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
    <asp:GridView ID="GridViewIsleros" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="idIslero" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewIsleros_PageIndexChanging" OnRowCommand="GridViewIsleros_RowCommand" OnRowDataBound="GridViewIsleros_RowDataBound">
        <Columns>
            <asp:BoundField DataField="cedula" HeaderText="Cédula" />
            <asp:BoundField DataField="nombres" HeaderText="Nombres" />
            <asp:BoundField DataField="apellidos" HeaderText="Apellidos" />
            <asp:BoundField DataField="Telefono" HeaderText="Teléfono" />
            <asp:BoundField DataField="activo" HeaderText="Activo" />
            <asp:ButtonField CommandName="Select" Text="Editar" />
        </Columns>
    </asp:GridView>
</asp:Content>
