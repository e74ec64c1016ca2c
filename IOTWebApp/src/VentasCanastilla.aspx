<%@ Page Title="Ventas canastilla" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="VentasCanastilla.aspx.cs" Inherits="IOTWebApp.VentasCanastilla" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Ventas de canastilla</h2>
    <p><a href="MenuCanastilla.aspx">Canastilla</a></p>
    <p>Recibo <asp:TextBox ID="TextBoxRecibo" runat="server" MaxLength="10" Columns="10" />
        <asp:LinkButton ID="LinkButtonConsultarPorRecibo" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultarPorRecibo_Click">Consultar por recibo</asp:LinkButton>
        Fecha <asp:TextBox ID="TextBoxFecha" runat="server" MaxLength="10" Columns="10" placeholder="aaaa-mm-dd" />
        <asp:LinkButton ID="LinkButtonConsultarPorFecha" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultarPorFecha_Click">Consultar por fecha</asp:LinkButton></p>
    <p>Islas <asp:CheckBoxList ID="IslasList" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
        Desde <asp:TextBox ID="TextBoxFechaInicial" runat="server" MaxLength="10" Columns="10" placeholder="aaaa-mm-dd" />
        hasta <asp:TextBox ID="TextBoxFechaFinal" runat="server" MaxLength="10" Columns="10" placeholder="aaaa-mm-dd" />
        <asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonActualizar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonActualizar_Click">Actualizar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonLimpiar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonLimpiar_Click">Limpiar</asp:LinkButton></p>
    <div id="ErrorMsg" runat="server" class="alert alert-danger" visible="false"></div>
    <asp:Label ID="LabelMensaje" runat="server" Visible="false" />
    <asp:GridView ID="GridViewVentasCanastilla" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true" DataKeyNames="idVentaCanastilla" EmptyDataText="No hay ventas." OnPageIndexChanging="GridViewVentasCanastilla_PageIndexChanging" OnRowCommand="GridViewVentasCanastilla_RowCommand" OnSorting="GridViewVentasCanastilla_Sorting">
        <Columns>
            <asp:ButtonField CommandName="Select" Text="Ver" />
            <asp:BoundField DataField="recibo" HeaderText="Recibo" SortExpression="recibo" />
            <asp:BoundField DataField="fechaVenta" HeaderText="Fecha" DataFormatString="{0:yyyy-MM-dd HH:mm}" SortExpression="fechaVenta" />
            <asp:BoundField DataField="numeroIslaLocal" HeaderText="Isla" SortExpression="numeroIslaLocal" />
            <asp:BoundField DataField="valorBruto" HeaderText="Valor" DataFormatString="{0:0.##}" SortExpression="valorBruto" />
            <asp:BoundField DataField="descuento" HeaderText="Descuento" DataFormatString="{0:0.##}" SortExpression="descuento" />
            <asp:BoundField DataField="impuesto" HeaderText="Impuesto" DataFormatString="{0:0.##}" SortExpression="impuesto" />
            <asp:BoundField DataField="valorNeto" HeaderText="Total" DataFormatString="{0:0.##}" SortExpression="valorNeto" />
            <asp:BoundField DataField="Anulada" HeaderText="Anulada" SortExpression="Anulada" />
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" Visible="false" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
</asp:Content>
