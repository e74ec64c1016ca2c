<%@ Page Title="Cuentas" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="CuentasClienteEDS.aspx.cs" Inherits="IOTWebApp.CuentasClienteEDS" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Cuentas de clientes</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton></p>
    <p>Cliente <asp:DropDownList ID="DropDownListClienteEDS" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListClienteEDS_SelectedIndexChanged" /></p>
    <asp:GridView ID="GridViewCuentasClienteEDS" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="IdCuentaCliente" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewCuentasClienteEDS_PageIndexChanging" OnRowCommand="GridViewCuentasClienteEDS_RowCommand" OnRowDataBound="GridViewCuentasClienteEDS_RowDataBound">
        <Columns>
            <asp:BoundField DataField="IdCuentaCliente" HeaderText="Id" />
            <asp:BoundField DataField="Nombre" HeaderText="Nombre" />
            <asp:BoundField DataField="IdTipoCuentaCliente" HeaderText="Tipo" />
            <asp:BoundField DataField="CentroCosto" HeaderText="Centro de costo" />
            <asp:BoundField DataField="CupoApertura" HeaderText="Cupo apertura" DataFormatString="{0:0.##}" />
            <asp:BoundField DataField="SaldoActual" HeaderText="Saldo" DataFormatString="{0:0.##}" />
            <asp:BoundField DataField="FechaCreacion" HeaderText="Creación" DataFormatString="{0:yyyy-MM-dd}" />
            <asp:BoundField DataField="FechaFinalizacion" HeaderText="Finalización" DataFormatString="{0:yyyy-MM-dd}" />
            <asp:BoundField DataField="Activo" HeaderText="Activo" />
            <asp:ButtonField CommandName="Select" Text="Editar" />
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" Visible="false" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
</asp:Content>
