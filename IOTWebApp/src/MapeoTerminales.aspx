<%@ Page Title="Terminales" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="MapeoTerminales.aspx.cs" Inherits="IOTWebApp.MapeoTerminales" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Terminales</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
    <asp:GridView ID="GridViewTerminales" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="imei" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewTerminales_PageIndexChanging" OnRowCommand="GridViewTerminales_RowCommand" OnRowDataBound="GridViewTerminales_RowDataBound" OnSorting="GridViewTerminales_Sorting">
        <Columns>
            <asp:ButtonField CommandName="Select" Text="Editar" />
            <asp:BoundField DataField="imei" HeaderText="IMEI" />
            <asp:BoundField DataField="numeroTerminalLocal" HeaderText="No. terminal" />
            <asp:BoundField DataField="Activo" HeaderText="Activa" />
            <asp:BoundField DataField="tipo" HeaderText="Tipo" />
        </Columns>
    </asp:GridView>
</asp:Content>
