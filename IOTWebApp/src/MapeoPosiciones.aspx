<%@ Page Title="Posiciones" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="MapeoPosiciones.aspx.cs" Inherits="IOTWebApp.MapeoPosiciones" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Posiciones</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
    <asp:GridView ID="GridViewPosiciones" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="idPosicion" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewPosiciones_PageIndexChanging" OnRowCommand="GridViewPosiciones_RowCommand" OnRowDataBound="GridViewPosiciones_RowDataBound" OnSorting="GridViewPosiciones_Sorting">
        <Columns>
            <asp:ButtonField CommandName="Select" Text="Editar" />
            <asp:BoundField DataField="numeroPosicionLocal" HeaderText="No. posición" />
            <asp:BoundField DataField="numeroDispensadorLocal" HeaderText="No. dispensador" />
            <asp:BoundField DataField="activo" HeaderText="Activa" />
            <asp:BoundField DataField="numeroGrados" HeaderText="Grados" />
            <asp:BoundField DataField="numeroIslaLocal" HeaderText="No. isla" />
        </Columns>
    </asp:GridView>
</asp:Content>
