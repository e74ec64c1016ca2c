<%@ Page Title="Adicionar cliente" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="InsertarClienteEDS.aspx.cs" Inherits="IOTWebApp.InsertarClienteEDS" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Adicionar cliente</h2>
    <p>Nombre<br /><asp:TextBox ID="TextBoxNombre" runat="server" MaxLength="150" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNombre" runat="server" ControlToValidate="TextBoxNombre" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>NIT<br /><asp:TextBox ID="TextBoxNit" runat="server" MaxLength="30" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNit" runat="server" ControlToValidate="TextBoxNit" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Dirección<br /><asp:TextBox ID="TextBoxDireccion" runat="server" MaxLength="150" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorDireccion" runat="server" ControlToValidate="TextBoxDireccion" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Teléfono<br /><asp:TextBox ID="TextBoxTelefono" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorTelefono" runat="server" ControlToValidate="TextBoxTelefono" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Contacto<br /><asp:TextBox ID="TextBoxContacto" runat="server" MaxLength="100" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorContacto" runat="server" ControlToValidate="TextBoxContacto" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Email<br /><asp:TextBox ID="TextBoxEmail" runat="server" MaxLength="100" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorEmail" runat="server" ControlToValidate="TextBoxEmail" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidatorEmail" runat="server" ControlToValidate="TextBoxEmail" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="Email no válido" Display="Dynamic" /></p>
    <p>Activo<br /><asp:DropDownList ID="DropDownListActivo" runat="server">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="True">Si</asp:ListItem>
            <asp:ListItem Value="False">No</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorActivo" runat="server" ControlToValidate="DropDownListActivo" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
