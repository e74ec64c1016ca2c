<%@ Page Title="Autorizaciones de crédito rechazadas" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="MensajesDeErrorVentasCredito.aspx.cs" Inherits="IOTWebApp.MensajesDeErrorVentasCredito" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Autorizaciones de crédito rechazadas</h3>
    Día (aaaa-mm-dd) <asp:TextBox ID="TextBoxFecha" runat="server" Width="100px"></asp:TextBox>
    <asp:Image ID="ImageCalendarioFecha" runat="server" AlternateText="" />
    <ajaxToolkit:CalendarExtender ID="CalendarExtenderFecha" runat="server" TargetControlID="TextBoxFecha" PopupButtonID="ImageCalendarioFecha" Format="yyyy-MM-dd" />
    <asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
    <asp:LinkButton ID="LinkButtonActualizar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonActualizar_Click">Hoy</asp:LinkButton>
    <asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton>
    <div id="LabelMensaje" runat="server" class="alert alert-danger" visible="false"></div>
    <asp:GridView ID="GridViewAutorizacionesRechazadas" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
        OnPageIndexChanging="GridViewAutorizacionesRechazadas_PageIndexChanging">
        <Columns>
            <asp:BoundField DataField="FechaAutorizacion" HeaderText="Fecha" DataFormatString="{0:yyyy-MM-dd HH:mm:ss}" />
            <asp:BoundField DataField="IdTipoSistema" HeaderText="Sistema" />
            <asp:BoundField DataField="IdentificadorWeb" HeaderText="Identificador" />
            <asp:BoundField DataField="Placa" HeaderText="Placa" />
            <asp:BoundField DataField="Nombre" HeaderText="Cliente" />
            <asp:BoundField DataField="Mensaje" HeaderText="Mensaje" />
        </Columns>
    </asp:GridView>
</asp:Content>
