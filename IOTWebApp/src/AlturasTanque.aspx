<%@ Page Title="Alturas de tanque" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="AlturasTanque.aspx.cs" Inherits="IOTWebApp.AlturasTanque" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Alturas de tanque</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton></p>
    <p>Tanque<br /><asp:DropDownList ID="DropDownListTanque" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListTanque_SelectedIndexChanged" /></p>
    <asp:GridView ID="GridViewAlturasTanque" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewAlturasTanque_PageIndexChanging">
        <Columns>
            <asp:BoundField DataField="FechaMedicion" HeaderText="Fecha medición" DataFormatString="{0:yyyy-MM-dd HH:mm:ss}" />
            <asp:BoundField DataField="Altura" HeaderText="Altura" DataFormatString="{0:0.###}" />
            <asp:BoundField DataField="AlturaAgua" HeaderText="Altura agua" DataFormatString="{0:0.###}" />
            <asp:BoundField DataField="TipoUsuario" HeaderText="Origen" />
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" Visible="false" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
</asp:Content>
