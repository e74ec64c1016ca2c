<%@ Page Title="Bodegas del producto" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="AsignarBodegaProducto.aspx.cs" Inherits="IOTWebApp.AsignarBodegaProducto" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Bodegas del producto</h2>
    <p><a href="ProductosCanastilla.aspx">Productos</a> <a href="InsertarBodegaCanasta.aspx">Adicionar bodega</a></p>
    <asp:GridView ID="gvBodegas" runat="server" AutoGenerateColumns="false" EmptyDataText="La estación no tiene bodegas." OnRowCommand="gvBodegas_RowCommand" OnRowDataBound="gvBodegas_RowDataBound">
        <Columns>
            <asp:BoundField DataField="IdProducto" HeaderText="Producto" />
            <asp:BoundField DataField="IdBodega" HeaderText="Id bodega" />
            <asp:BoundField DataField="NombreBodega" HeaderText="Bodega" />
            <asp:TemplateField HeaderText="Activo"><ItemTemplate><asp:CheckBox ID="ckActivo" runat="server" Checked='<%# Convert.ToBoolean(Eval("Existe")) %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Mínimo"><ItemTemplate><asp:TextBox ID="txtMinimo" runat="server" Columns="5" Text='<%# Eval("Minimo") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Máximo"><ItemTemplate><asp:TextBox ID="txtMaximo" runat="server" Columns="5" Text='<%# Eval("Maximo") %>' /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="StockActual" HeaderText="Existencia" />
            <asp:TemplateField HeaderText="Ajuste">
                <ItemTemplate>
                    <asp:TextBox ID="txtNumElementos" runat="server" Columns="5" />
                    <asp:LinkButton ID="LinkButtonAumentar" runat="server" CommandName="Aumentar">Aumentar</asp:LinkButton>
                    <asp:LinkButton ID="LinkButtonDisminuir" runat="server" CommandName="Disminuir">Disminuir</asp:LinkButton>
                </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Principal" HeaderText="Principal" />
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="LinkButtonAplicar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAplicar_Click">Guardar mínimos, máximos y estado</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
