<%@ Page Title="Mantenimiento dispensadores" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ReporteProximosServiciosDispensadores.aspx.cs" Inherits="IOTWebApp.ReporteProximosServiciosDispensadores" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Próximos servicios de los dispensadores</h3>
    <asp:Label ID="LabelMensaje" runat="server"></asp:Label>
    <asp:GridView ID="GridViewReporte" runat="server" AutoGenerateColumns="false" OnRowDataBound="GridViewReporte_RowDataBound">
        <Columns>
            <asp:BoundField DataField="NumeroDispensadorLocal" HeaderText="Dispensador" />
            <asp:BoundField DataField="ProximoServicio" HeaderText="Próximo servicio (volumen)" />
            <asp:BoundField DataField="VolumenVendido" HeaderText="Volumen vendido" />
            <asp:TemplateField HeaderText="Faltante">
                <ItemTemplate>
                    <asp:Label ID="LabelDiferencia" runat="server"></asp:Label>
                    <asp:Image ID="ImageProximoServicio" runat="server" AlternateText="" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
