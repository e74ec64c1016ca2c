<%@ Page Title="Tanques" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="MapeoTanques.aspx.cs" Inherits="IOTWebApp.MapeoTanques" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Tanques</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
    <asp:GridView ID="GridViewTanques" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="idTanque" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewTanques_PageIndexChanging" OnRowCommand="GridViewTanques_RowCommand" OnRowDataBound="GridViewTanques_RowDataBound" OnSorting="GridViewTanques_Sorting">
        <Columns>
            <asp:ButtonField CommandName="Select" Text="Editar" />
            <asp:BoundField DataField="numeroTanqueLocal" HeaderText="No. tanque" />
            <asp:BoundField DataField="nombreProducto" HeaderText="Producto" />
            <asp:BoundField DataField="volumenTanque" HeaderText="Volumen" />
            <asp:BoundField DataField="alturaTanque" HeaderText="Altura" />
            <asp:BoundField DataField="activo" HeaderText="Activo" />
        </Columns>
    </asp:GridView>
</asp:Content>
