<%@ Page Title="Adicionar vendedor" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="InsertarVendedor.aspx.cs" Inherits="IOTWebApp.InsertarVendedor" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Adicionar vendedor</h2>
    <p>Cédula<br /><asp:TextBox ID="TextBoxCedula" runat="server" MaxLength="30" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorCedula" runat="server" ControlToValidate="TextBoxCedula" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Nombres<br /><asp:TextBox ID="TextBoxNombres" runat="server" MaxLength="100" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNombres" runat="server" ControlToValidate="TextBoxNombres" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Apellidos<br /><asp:TextBox ID="TextBoxApellidos" runat="server" MaxLength="100" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorApellidos" runat="server" ControlToValidate="TextBoxApellidos" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Clave<br /><asp:TextBox ID="TextBoxClave" runat="server" MaxLength="100" TextMode="Password" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorClave" runat="server" ControlToValidate="TextBoxClave" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Confirmación clave<br /><asp:TextBox ID="TextBoxConfirmacionClave" runat="server" MaxLength="100" TextMode="Password" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorConfirmacionClave" runat="server" ControlToValidate="TextBoxConfirmacionClave" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorClave" runat="server" ControlToValidate="TextBoxConfirmacionClave" ControlToCompare="TextBoxClave" ErrorMessage="Las claves no coinciden" Display="Dynamic" /></p>
    <p>Dirección<br /><asp:TextBox ID="TextBoxDireccion" runat="server" MaxLength="150" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorDireccion" runat="server" ControlToValidate="TextBoxDireccion" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Teléfono<br /><asp:TextBox ID="TextBoxTelefono" runat="server" MaxLength="30" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorTelefono" runat="server" ControlToValidate="TextBoxTelefono" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Activo<br /><asp:DropDownList ID="DropDownListActivo" runat="server">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="True">Si</asp:ListItem>
            <asp:ListItem Value="False">No</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorActivo" runat="server" ControlToValidate="DropDownListActivo" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Administrador<br /><asp:DropDownList ID="DropDownListEsAdmin" runat="server">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="True">Si</asp:ListItem>
            <asp:ListItem Value="False">No</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorEsAdmin" runat="server" ControlToValidate="DropDownListEsAdmin" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
