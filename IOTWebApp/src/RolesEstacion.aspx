<%@ Page Title="Roles estación" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="RolesEstacion.aspx.cs" Inherits="IOTWebApp.RolesEstacion" EnableEventValidation="false" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Roles estación</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
    <asp:GridView ID="GridViewRolesUsuarios" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewRolesUsuarios_PageIndexChanging" OnRowCommand="GridViewRolesUsuarios_RowCommand">
        <Columns>
            <asp:BoundField DataField="IdRol" HeaderText="Id" />
            <asp:BoundField DataField="NombreRol" HeaderText="Nombre rol" />
            <asp:BoundField DataField="Activo" HeaderText="Activo" />
            <asp:ButtonField CommandName="Select" Text="Editar" />
        </Columns>
    </asp:GridView>
</asp:Content>
