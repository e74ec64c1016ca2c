<%@ Page Title="Resoluciones de facturación" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="ResolucionFacturacionCanasta.aspx.cs" Inherits="IOTWebApp.ResolucionFacturacionCanasta" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Resoluciones de facturación</h3>
    <asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton>
    <asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton>
    <asp:GridView ID="GridViewResolucionFacturacion" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
        OnPageIndexChanging="GridViewResolucionFacturacion_PageIndexChanging" OnRowCommand="GridViewResolucionFacturacion_RowCommand">
        <Columns>
            <asp:BoundField DataField="IdResolucionFacturacion" HeaderText="Id" />
            <asp:BoundField DataField="NumeroDocumento" HeaderText="Número documento" />
            <asp:BoundField DataField="Prefijo" HeaderText="Prefijo" />
            <asp:BoundField DataField="FechaInicio" HeaderText="Fecha inicio" DataFormatString="{0:yyyy-MM-dd}" />
            <asp:BoundField DataField="FechaFin" HeaderText="Fecha final" DataFormatString="{0:yyyy-MM-dd}" />
            <asp:BoundField DataField="RangoInicial" HeaderText="Número inicial" />
            <asp:BoundField DataField="RangoFinal" HeaderText="Número final" />
            <asp:BoundField DataField="TipoResolucion" HeaderText="Tipo resolución" />
            <asp:BoundField DataField="TipoFactura" HeaderText="Tipo facturación" />
            <asp:CheckBoxField DataField="Activa" HeaderText="Activa" />
            <asp:ButtonField CommandName="Select" Text="Editar" />
        </Columns>
    </asp:GridView>
</asp:Content>
