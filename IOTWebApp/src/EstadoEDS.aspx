<%@ Page Title="Estado EDS" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="EstadoEDS.aspx.cs" Inherits="IOTWebApp.EstadoEDS" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Estado EDS</h2>
    <p>Actualizado: <asp:Label ID="LabelFechaActualizacion" runat="server" />
        <asp:LinkButton ID="LinkButtonActualizar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonActualizar_Click">Actualizar</asp:LinkButton></p>
    <h3>Posiciones</h3>
    <asp:GridView ID="GridViewPosiciones" runat="server" AutoGenerateColumns="false" DataKeyNames="IdPosicion,IdEstadoPosicion" OnRowDataBound="GridViewPosiciones_RowDataBound">
        <Columns>
            <asp:BoundField DataField="NumeroIslaLocal" HeaderText="Isla" />
            <asp:BoundField DataField="NumeroDispensadorLocal" HeaderText="Dispensador" />
            <asp:BoundField DataField="NumeroPosicionLocal" HeaderText="Posición" />
            <asp:BoundField DataField="EstadoPosicion" HeaderText="Estado" />
            <asp:TemplateField><ItemTemplate><asp:Image ID="ImageEstadoPosicion" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="UltimaVenta" HeaderText="Última venta" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
        </Columns>
    </asp:GridView>
    <asp:Label ID="LabelMensajePosiciones" runat="server" />
    <h3>Precios de combustible</h3>
    <asp:GridView ID="GridViewPreciosCombustible" runat="server" />
    <asp:Label ID="LabelMensajePreciosCombustible" runat="server" />
    <h3>Tanques</h3>
    <asp:GridView ID="GridViewTanquesCombustible" runat="server" AutoGenerateColumns="false" DataKeyNames="IdTanque,PorcentajeNivel" OnRowDataBound="GridViewTanquesCombustible_RowDataBound">
        <Columns>
            <asp:BoundField DataField="NumeroTanqueLocal" HeaderText="Tanque" />
            <asp:BoundField DataField="NombreProducto" HeaderText="Producto" />
            <asp:BoundField DataField="Volumen" HeaderText="Volumen" />
            <asp:BoundField DataField="PorcentajeNivel" HeaderText="Nivel" DataFormatString="{0:P0}" />
            <asp:TemplateField><ItemTemplate><asp:Image ID="ImageEstadoTanque" runat="server" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Label ID="LabelMensajeTanquesCombustible" runat="server" />
</asp:Content>
