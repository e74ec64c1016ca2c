<%@ Page Title="Gestión saldo" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="InsertarSaldoCuentaClienteEDS.aspx.cs" Inherits="IOTWebApp.InsertarSaldoCuentaClienteEDS" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Adicionar saldo a una cuenta</h2>
    <p>Cliente<br /><asp:DropDownList ID="DropDownListClienteEDS" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListClienteEDS_SelectedIndexChanged" /></p>
    <p>Cuenta<br /><asp:DropDownList ID="DropDownListCuentaClienteEDS" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListCuentaClienteEDS_SelectedIndexChanged" /></p>
    <p>Saldo actual<br /><asp:TextBox ID="TextBoxSaldoActual" runat="server" ReadOnly="true" /></p>
    <p>Valor a adicionar<br /><asp:TextBox ID="TextBoxAdicionSaldo" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorAdicionSaldo" runat="server" ControlToValidate="TextBoxAdicionSaldo" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorAdicionSaldo" runat="server" ControlToValidate="TextBoxAdicionSaldo" Type="Double" MinimumValue="1" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Observación<br /><asp:TextBox ID="TextBoxObservacion" runat="server" MaxLength="250" TextMode="MultiLine" Rows="2" Columns="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorObservacion" runat="server" ControlToValidate="TextBoxObservacion" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
