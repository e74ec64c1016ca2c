<%@ Page Title="Facturas electrónicas" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="FacturasElectronicas.aspx.cs" Inherits="IOTWebApp.FacturasElectronicas" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Facturas electrónicas</h3>
    Resolución <asp:DropDownList ID="DropDownListResolucion" runat="server" AutoPostBack="true" OnSelectedIndexChanged="LinkButtonConsultar_Click"></asp:DropDownList>
    Factura <asp:TextBox ID="TextBoxFactura" runat="server" Width="90px"></asp:TextBox>
    <asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
    <asp:GridView ID="GridViewFacturas" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="Factura"
        EmptyDataText="No hay facturas." OnPageIndexChanging="GridViewFacturas_PageIndexChanging" OnRowCommand="GridViewFacturas_RowCommand">
        <Columns>
            <asp:BoundField DataField="Factura" HeaderText="Factura" />
            <asp:BoundField DataField="Fecha" HeaderText="Fecha" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            <asp:BoundField DataField="Placa" HeaderText="Placa" />
            <asp:BoundField DataField="Valor" HeaderText="Valor" DataFormatString="{0:n0}" />
            <asp:CheckBoxField DataField="Anulada" HeaderText="Anulada" />
            <asp:BoundField DataField="Motivo" HeaderText="Motivo" />
            <asp:ButtonField CommandName="Anular" Text="Anular" />
        </Columns>
    </asp:GridView>
</asp:Content>
