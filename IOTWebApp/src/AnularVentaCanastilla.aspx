<%@ Page Title="Anular venta canastilla" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="AnularVentaCanastilla.aspx.cs" Inherits="IOTWebApp.AnularVentaCanastilla" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Anular venta de canastilla</h2>
    <p>Ventas desde <asp:TextBox ID="TextBoxFechaInicial" runat="server" MaxLength="10" Columns="10" />
        <asp:Image ID="ImageCalendarioFechaInicial" runat="server" Visible="false" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaInicial" runat="server" TargetControlID="TextBoxFechaInicial" PopupButtonID="ImageCalendarioFechaInicial" Format="yyyy-MM-dd" />
        hasta <asp:TextBox ID="TextBoxFechaFinal" runat="server" MaxLength="10" Columns="10" />
        <asp:Image ID="ImageCalendarioFechaFinal" runat="server" Visible="false" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaFinal" runat="server" TargetControlID="TextBoxFechaFinal" PopupButtonID="ImageCalendarioFechaFinal" Format="yyyy-MM-dd" />
        <asp:LinkButton ID="ButtonFecha" runat="server" CssClass="btn btn-info" CausesValidation="false" OnClick="LinkButtonConsultarFecha_Click">Consultar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonLimpiarFecha" runat="server" CssClass="btn btn-info" CausesValidation="false" OnClick="LinkButtonLimpiarFecha_Click">Limpiar</asp:LinkButton></p>
    <div id="ErrorMsg" runat="server" class="alert alert-danger" visible="false">Error al efectuar su consulta: </div>
    <p>Recibo<br /><asp:TextBox ID="TextBoxIdVentaCanasta" runat="server" MaxLength="10" />
        <asp:RangeValidator ID="RangeValidatorIdVentaCanasta" runat="server" ControlToValidate="TextBoxIdVentaCanasta" Type="Integer" MinimumValue="1" MaximumValue="2147483647" ErrorMessage="Número no válido" Display="Dynamic" /></p>
    <p>Responsable<br /><asp:TextBox ID="TextBoxResponsable" runat="server" MaxLength="150" Columns="40" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorResponsable" runat="server" ControlToValidate="TextBoxResponsable" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Motivo<br /><asp:TextBox ID="TextBoxMotivo" runat="server" MaxLength="250" Columns="60" /></p>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar recibo</asp:LinkButton></p>
    <asp:GridView ID="GridViewVentasCanastilla" runat="server" AutoGenerateColumns="false" DataKeyNames="idVentaCanastilla" Visible="false" EmptyDataText="No hay ventas." OnRowCommand="GridViewVentasCanastilla_RowCommand">
        <Columns>
            <asp:ButtonField CommandName="Select" Text="Ver" />
            <asp:BoundField DataField="recibo" HeaderText="Recibo" />
            <asp:BoundField DataField="fechaVenta" HeaderText="Fecha" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            <asp:BoundField DataField="valorNeto" HeaderText="Total" DataFormatString="{0:0.##}" />
            <asp:BoundField DataField="Anulada" HeaderText="Anulada" />
            <asp:BoundField DataField="Motivo" HeaderText="Motivo" />
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="LinkButtonLimpiar" runat="server" CssClass="btn btn-info" CausesValidation="false" Visible="false" OnClick="LinkButtonLimpiar_Click">Limpiar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-danger" Visible="false" OnClick="LinkButtonConfirmar_Click">Anular venta</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" Visible="false" />
</asp:Content>
