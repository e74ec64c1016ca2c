<%@ Page Title="Cortes programados" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="CortesProgramados.aspx.cs" Inherits="IOTWebApp.CortesProgramados" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Cortes programados</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton></p>
    <asp:GridView ID="GridViewCortesProgramados" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="idCorteProgramado" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewCortesProgramados_PageIndexChanging" OnRowCommand="GridViewCortesProgramados_RowCommand">
        <Columns>
            <asp:ButtonField CommandName="Select" Text="Editar" />
            <asp:BoundField DataField="idCorteProgramado" HeaderText="Id" />
            <asp:BoundField DataField="DiaSemana" HeaderText="Día" />
            <asp:BoundField DataField="Hora" HeaderText="Hora" />
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
</asp:Content>
