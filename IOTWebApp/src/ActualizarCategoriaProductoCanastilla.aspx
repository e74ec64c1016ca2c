<%@ Page Title="Actualizar categoría canastilla" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ActualizarCategoriaProductoCanastilla.aspx.cs" Inherits="IOTWebApp.ActualizarCategoriaProductoCanastilla" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Actualizar categoría de productos de canastilla</h2>
    <p>Id<br /><asp:TextBox ID="TextBoxId" runat="server" ReadOnly="true" /></p>
    <p>Nombre<br /><asp:TextBox ID="TextBoxNombreCategoria" runat="server" MaxLength="100" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNombreCategoria" runat="server" ControlToValidate="TextBoxNombreCategoria" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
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
