<%@ Page Title="Log de paquetes" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="LogPaquetes.aspx.cs" Inherits="IOTWebApp.LogPaquetes" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Log de paquetes <asp:LinkButton ID="LinkButtonActualizar" runat="server" CssClass="btn btn-info btn-sm" CausesValidation="false" OnClick="LinkButtonActualizar_Click">Actualizar</asp:LinkButton></h2>
    <p>Fecha <asp:TextBox ID="TextBoxFecha" runat="server" MaxLength="10" Columns="10" />
        <asp:Image ID="ImageCalendarioFecha" runat="server" Visible="false" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaInicial" runat="server" TargetControlID="TextBoxFecha" PopupButtonID="ImageCalendarioFecha" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFecha" runat="server" ControlToValidate="TextBoxFecha" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorLatitud" runat="server" ControlToValidate="TextBoxFecha" Operator="DataTypeCheck" Type="Date" ErrorMessage="Fecha no válida (aaaa-mm-dd)" Display="Dynamic" />
        <asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" CausesValidation="false" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
    <asp:GridView ID="GridViewLog" runat="server" AutoGenerateColumns="false" EmptyDataText="No hay paquetes ese día.">
        <Columns>
            <asp:BoundField DataField="Fecha" HeaderText="Fecha" DataFormatString="{0:yyyy-MM-dd HH:mm:ss}" />
            <asp:BoundField DataField="IdEstacion" HeaderText="Estación" />
            <asp:BoundField DataField="IdDispensador" HeaderText="Tarjeta" />
            <asp:BoundField DataField="TipoMensaje" HeaderText="Tipo" />
            <asp:BoundField DataField="Paquete" HeaderText="Paquete" />
        </Columns>
    </asp:GridView>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
