<%@ Page Title="Bodegas canastilla" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="BodegaCanasta.aspx.cs" Inherits="IOTWebApp.BodegaCanasta" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Bodegas de canastilla</h2>
    <p><a href="MenuCanastilla.aspx">Canastilla</a>
        <asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton></p>
    <asp:GridView ID="GridViewBodegas" runat="server" AutoGenerateColumns="false" DataKeyNames="IdBodega" EmptyDataText="No hay bodegas activas." OnPageIndexChanging="GridViewBodegas_PageIndexChanging" OnRowCommand="GridViewBodegas_RowCommand" OnRowDataBound="GridViewBodegas_RowDataBound">
        <Columns>
            <asp:BoundField DataField="IdBodega" HeaderText="Id" />
            <asp:BoundField DataField="NumIsla" HeaderText="Isla" />
            <asp:BoundField DataField="IdEstacion" HeaderText="Estación" />
            <asp:BoundField DataField="Nombre" HeaderText="Bodega" />
            <asp:TemplateField HeaderText="Activa"><ItemTemplate><asp:CheckBox ID="ckActivo" runat="server" Checked='<%# Eval("Activo") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Inventario global"><ItemTemplate><asp:CheckBox ID="ckInvGlobal" runat="server" Checked='<%# Eval("InvGlobal") %>' /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Principal"><ItemTemplate><asp:CheckBox ID="ckPrincipal" runat="server" Checked='<%# Eval("Principal") %>' /></ItemTemplate></asp:TemplateField>
            <asp:ButtonField CommandName="Select" Text="Productos" />
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="LinkButtonCambios" runat="server" CssClass="btn btn-info" OnClick="LinkButtonCambios_Click">Guardar cambios</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
