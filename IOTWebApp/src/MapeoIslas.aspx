<%@ Page Title="Islas" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="MapeoIslas.aspx.cs" Inherits="IOTWebApp.MapeoIslas" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Islas</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
    <asp:GridView ID="GridViewIslas" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="idIsla" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewIslas_PageIndexChanging" OnRowCommand="GridViewIslas_RowCommand" OnRowDataBound="GridViewIslas_RowDataBound" OnSorting="GridViewIslas_Sorting">
        <Columns>
            <asp:ButtonField CommandName="Select" Text="Editar" />
            <asp:BoundField DataField="numeroLocal" HeaderText="No. isla" />
            <asp:BoundField DataField="activo" HeaderText="Activa" />
        </Columns>
    </asp:GridView>
</asp:Content>
