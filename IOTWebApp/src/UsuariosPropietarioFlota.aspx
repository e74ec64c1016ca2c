<%@ Page Title="Usuarios cliente flota" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="UsuariosPropietarioFlota.aspx.cs" Inherits="IOTWebApp.UsuariosPropietarioFlota" EnableEventValidation="false" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Usuarios cliente flota</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
    <p>Cliente<br /><asp:DropDownList ID="DropDownListClienteEDS" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListClienteEDS_SelectedIndexChanged" /></p>
    <asp:GridView ID="GridViewUsuariosPropietarioFlota" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="IdUsuario" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewUsuariosPropietarioFlota_PageIndexChanging" OnRowCommand="GridViewUsuariosPropietarioFlota_RowCommand" OnRowDataBound="GridViewUsuariosPropietarioFlota_RowDataBound" OnSorting="GridViewUsuariosPropietarioFlota_Sorting">
        <Columns>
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
