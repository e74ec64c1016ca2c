<%@ Page Title="Transacciones" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ListarTransacciones.aspx.cs" Inherits="IOTWebApp.ListarTransacciones" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Transacciones con datafono Credibanco</h3>
    <asp:GridView ID="GridViewTransacciones" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" EmptyDataText="No hay transacciones."
        OnPageIndexChanging="GridViewTransacciones_PageIndexChanging" OnRowDataBound="OnRowDataBound" OnRowCommand="GridViewTransacciones_RowCommand">
        <Columns>
            <asp:BoundField DataField="IdVentaLocal" HeaderText="Recibo" />
            <asp:BoundField DataField="Fecha" HeaderText="Fecha" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            <asp:BoundField DataField="Valor" HeaderText="Valor" DataFormatString="{0:n0}" />
            <asp:BoundField DataField="Franquicia" HeaderText="Franquicia" />
            <asp:BoundField DataField="UltimosDigitosTarjeta" HeaderText="Tarjeta" />
            <asp:BoundField DataField="CodigoAutorizacion" HeaderText="Autorización" />
            <asp:BoundField DataField="Referencia" HeaderText="Referencia" />
            <asp:TemplateField HeaderText="Estado (anular)">
                <ItemTemplate>
                    <asp:Button ID="btnSelect" runat="server" Text='<%# Eval("Estado") %>' CommandName="cambiarEstado" CommandArgument='<%# Eval("IdVenta") %>' />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
