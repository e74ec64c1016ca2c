<%@ Page Title="Adicionar movimiento de tanque" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="InsertarMovimientoTanque.aspx.cs" Inherits="IOTWebApp.InsertarMovimientoTanque" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Adicionar movimiento de tanque</h2>
    <p>Tanque<br /><asp:DropDownList ID="DropDownListTanque" runat="server" />
        <asp:CompareValidator ID="CompareValidatorTanque" runat="server" ControlToValidate="DropDownListTanque" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Tipo de movimiento<br /><asp:DropDownList ID="DropDownListTipoMovimiento" runat="server" />
        <asp:CompareValidator ID="CompareValidatorTipoMovimiento" runat="server" ControlToValidate="DropDownListTipoMovimiento" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Volumen<br /><asp:TextBox ID="TextBoxVolumen" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorVolumen" runat="server" ControlToValidate="TextBoxVolumen" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorVolumen" runat="server" ControlToValidate="TextBoxVolumen" Operator="DataTypeCheck" Type="Double" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Comentario<br /><asp:TextBox ID="TextBoxComentario" runat="server" MaxLength="500" TextMode="MultiLine" Rows="3" Columns="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorAltura" runat="server" ControlToValidate="TextBoxComentario" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
