<%@ Page Title="Usuarios estación" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="Usuarios.aspx.cs" Inherits="IOTWebApp.Usuarios" EnableEventValidation="false" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Usuarios estación</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
    <asp:GridView ID="GridViewUsuarios" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewUsuarios_PageIndexChanging" OnRowCommand="GridViewUsuarios_RowCommand">
        <Columns>
            <asp:BoundField DataField="IdUsuario" HeaderText="Id" />
            <asp:BoundField DataField="usuario" HeaderText="Usuario" />
            <asp:BoundField DataField="Nombre" HeaderText="Nombre" />
            <asp:BoundField DataField="Apellido" HeaderText="Apellido" />
            <asp:BoundField DataField="Email" HeaderText="Email" />
            <asp:BoundField DataField="IdRolUsuario" HeaderText="Rol" />
            <asp:BoundField DataField="Activo" HeaderText="Activo" />
            <asp:ButtonField CommandName="Select" Text="Editar" />
        </Columns>
    </asp:GridView>
</asp:Content>
