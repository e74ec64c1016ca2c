<%@ Page Title="Nota débito" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="NotaDebito.aspx.cs" Inherits="IOTWebApp.NotaDebito" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Nota débito</h3>
    <p>Factura<br />
        <asp:TextBox ID="txtFactura" runat="server" ReadOnly="true"></asp:TextBox></p>
    <p>Concepto<br />
        <asp:DropDownList ID="DropDownListTipoNota" runat="server">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="1">Intereses</asp:ListItem>
            <asp:ListItem Value="2">Gastos por cobrar</asp:ListItem>
            <asp:ListItem Value="3">Cambio del valor</asp:ListItem>
            <asp:ListItem Value="4">Otros</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="RequiredValidatorDropDownListTipoNota" runat="server" ControlToValidate="DropDownListTipoNota" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione el concepto" Display="Dynamic"></asp:CompareValidator></p>
    <p>Monto<br />
        <asp:TextBox ID="txtMonto" runat="server"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredValidatortxtMonto" runat="server" ControlToValidate="txtMonto" ErrorMessage="Ingrese el monto" Display="Dynamic"></asp:RequiredFieldValidator></p>
    <asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
    <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Crear nota débito</asp:LinkButton>
    <asp:Label ID="LabelMensaje" runat="server"></asp:Label>
</asp:Content>
