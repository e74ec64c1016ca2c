<%@ Page Title="Descuentos" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="DescuentosClienteEDS.aspx.cs" Inherits="IOTWebApp.DescuentosClienteEDS" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Descuentos de clientes</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton></p>
    <p>Cliente <ajaxToolkit:ComboBox ID="ComboBoxClienteEDS" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ComboBoxClienteEDS_SelectedIndexChanged" /></p>
    <asp:GridView ID="GridViewDescuentosClienteEDS" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true" DataKeyNames="IdDescuentoClienteEDS" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewCuentasClienteEDS_PageIndexChanging" OnRowCommand="GridViewCuentasClienteEDS_RowCommand" OnRowDataBound="GridViewDescuentosClienteEDS_RowDataBound" OnSorting="GridViewDescuentosClienteEDS_Sorting">
        <Columns>
            <asp:BoundField DataField="IdDescuentoClienteEDS" HeaderText="Id" SortExpression="IdDescuentoClienteEDS" />
            <asp:BoundField DataField="Valor" HeaderText="Valor" DataFormatString="{0:0.##}" SortExpression="Valor" />
            <asp:BoundField DataField="EsPorcentaje" HeaderText="Tipo" SortExpression="EsPorcentaje" />
            <asp:BoundField DataField="FechaCreacion" HeaderText="Creación" DataFormatString="{0:yyyy-MM-dd}" SortExpression="FechaCreacion" />
            <asp:BoundField DataField="FechaFinalizacion" HeaderText="Finalización" DataFormatString="{0:yyyy-MM-dd}" SortExpression="FechaFinalizacion" />
            <asp:BoundField DataField="Activo" HeaderText="Activo" SortExpression="Activo" />
            <asp:ButtonField CommandName="Select" Text="Editar" />
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" Visible="false" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
</asp:Content>
