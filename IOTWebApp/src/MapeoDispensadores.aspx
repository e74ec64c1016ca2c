<%@ Page Title="Dispensadores" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="MapeoDispensadores.aspx.cs" Inherits="IOTWebApp.MapeoDispensadores" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Dispensadores</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
    <asp:GridView ID="GridViewDispensadores" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="idDispensador" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewDispensadores_PageIndexChanging" OnRowCommand="GridViewDispensadores_RowCommand" OnRowDataBound="GridViewDispensadores_RowDataBound" OnSorting="GridViewDispensadores_Sorting">
        <Columns>
            <asp:ButtonField CommandName="Select" Text="Editar" />
            <asp:BoundField DataField="idDispensador" HeaderText="Id dispensador" />
            <asp:BoundField DataField="activo" HeaderText="Activo" />
            <asp:BoundField DataField="numeroDispensadorLocal" HeaderText="No. dispensador" />
            <asp:BoundField DataField="numeroIslaLocal" HeaderText="No. isla" />
            <asp:BoundField DataField="marca" HeaderText="Marca" />
            <asp:BoundField DataField="modelo" HeaderText="Modelo" />
        </Columns>
    </asp:GridView>
</asp:Content>
