<%@ Page Title="Precios programados" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="PreciosProductoProgramados.aspx.cs" Inherits="IOTWebApp.PreciosProductoProgramados" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Programación de precios</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton></p>
    <asp:GridView ID="GridViewPreciosProductoProgramados" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewPreciosProductoProgramados_PageIndexChanging">
        <Columns>
            <asp:BoundField DataField="IdPrecioProgramado" HeaderText="Id" />
            <asp:BoundField DataField="FamiliaProducto" HeaderText="Producto" />
            <asp:BoundField DataField="NivelPrecio" HeaderText="Nivel de precio" />
            <asp:BoundField DataField="Precio" HeaderText="Precio" DataFormatString="{0:0.##}" />
            <asp:BoundField DataField="FechaProgramacion" HeaderText="Fecha programada" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            <asp:CheckBoxField DataField="Aplicado" HeaderText="Aplicado" />
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
</asp:Content>
