<%@ Page Title="Anular factura" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="AnularFactura.aspx.cs" Inherits="IOTWebApp.AnularFactura" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Anular factura</h3>
    <p>Factura<br />
        <asp:TextBox ID="txtFactura" runat="server" ReadOnly="true"></asp:TextBox></p>
    <p>Motivo<br />
        <asp:TextBox ID="txtMotivo" runat="server" TextMode="MultiLine" Rows="3" MaxLength="250"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorDescripcionProducto" runat="server" ControlToValidate="txtMotivo" ErrorMessage="Ingrese el motivo" Display="Dynamic"></asp:RequiredFieldValidator></p>
    <asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
    <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Anular</asp:LinkButton>
    <asp:Label ID="LabelMensaje" runat="server"></asp:Label>
</asp:Content>
