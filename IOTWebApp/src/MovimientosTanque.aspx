<%@ Page Title="Movimientos de tanque" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="MovimientosTanque.aspx.cs" Inherits="IOTWebApp.MovimientosTanque" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Movimientos de tanque</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton></p>
    <p>Tanque<br /><asp:DropDownList ID="DropDownListTanque" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListTanque_SelectedIndexChanged" /></p>
    <asp:GridView ID="GridViewMovimientosTanque" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewMovimientosTanque_PageIndexChanging">
        <Columns>
            <asp:BoundField DataField="FechaMovimiento" HeaderText="Fecha" DataFormatString="{0:yyyy-MM-dd HH:mm:ss}" />
            <asp:BoundField DataField="tipoMovimientoTanque" HeaderText="Tipo de movimiento" />
            <asp:BoundField DataField="Volumen" HeaderText="Volumen" DataFormatString="{0:0.###}" />
            <asp:BoundField DataField="Comentario" HeaderText="Comentario" />
            <asp:BoundField DataField="TipoUsuario" HeaderText="Origen" />
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" Visible="false" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
</asp:Content>
