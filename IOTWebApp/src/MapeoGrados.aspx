<%@ Page Title="Grados" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="MapeoGrados.aspx.cs" Inherits="IOTWebApp.MapeoGrados" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Grados</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
    <asp:GridView ID="GridViewGrados" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="idGrado" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewGrados_PageIndexChanging" OnRowCommand="GridViewGrados_RowCommand" OnRowDataBound="GridViewGrados_RowDataBound" OnSorting="GridViewGrados_Sorting">
        <Columns>
            <asp:ButtonField CommandName="Select" Text="Editar" />
            <asp:BoundField DataField="numeroPosicionLocal" HeaderText="No. posición" />
            <asp:BoundField DataField="numeroGradoLocal" HeaderText="No. grado" />
            <asp:BoundField DataField="familiaProducto" HeaderText="Producto" />
            <asp:BoundField DataField="nivelPrecio" HeaderText="Nivel precio" />
            <asp:BoundField DataField="activo" HeaderText="Activo" />
            <asp:BoundField DataField="numeroTanqueLocal" HeaderText="No. tanque" />
            <asp:BoundField DataField="precio" HeaderText="Precio" />
        </Columns>
    </asp:GridView>
</asp:Content>
