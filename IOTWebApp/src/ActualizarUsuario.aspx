<%@ Page Title="Actualizar usuario" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ActualizarUsuario.aspx.cs" Inherits="IOTWebApp.ActualizarUsuario" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Actualizar usuario</h2>
    <p>Nombre<br /><asp:TextBox ID="TextBoxNombre" runat="server" MaxLength="100" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNombre" runat="server" ControlToValidate="TextBoxNombre" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Apellido<br /><asp:TextBox ID="TextBoxApellido" runat="server" MaxLength="100" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorApellido" runat="server" ControlToValidate="TextBoxApellido" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Usuario<br /><asp:TextBox ID="TextBoxUsuario" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorUsuario" runat="server" ControlToValidate="TextBoxUsuario" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Clave<br /><asp:TextBox ID="TextBoxClave" runat="server" MaxLength="100" /></p>
    <p>Confirmación clave<br /><asp:TextBox ID="TextBoxConfirmacionClave" runat="server" MaxLength="100" />
        <asp:CompareValidator ID="CompareValidatorClave" runat="server" ControlToValidate="TextBoxConfirmacionClave" ControlToCompare="TextBoxClave" ErrorMessage="Las claves no coinciden" Display="Dynamic" /></p>
    <p>Email<br /><asp:TextBox ID="TextBoxEmail" runat="server" MaxLength="100" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorEmail" runat="server" ControlToValidate="TextBoxEmail" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RegularExpressionValidator ID="RegularExpressionValidatorEmail" runat="server" ControlToValidate="TextBoxEmail" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="Email no válido" Display="Dynamic" /></p>
    <p>Dirección<br /><asp:TextBox ID="TextBoxDireccion" runat="server" MaxLength="200" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorDireccion" runat="server" ControlToValidate="TextBoxDireccion" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Teléfono<br /><asp:TextBox ID="TextBoxTelefono" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorTelefono" runat="server" ControlToValidate="TextBoxTelefono" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Rol<br /><asp:DropDownList ID="DropDownListRolUsuario" runat="server"></asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorRolUsuario" runat="server" ControlToValidate="DropDownListRolUsuario" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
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
