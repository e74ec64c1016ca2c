<%@ Page Title="Actualizar producto canastilla" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="Actualizar_ProductoCanastilla.aspx.cs" Inherits="IOTWebApp.ActualizarProductoCanastilla" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Actualizar producto de canastilla</h2>
    <p>Id<br /><asp:TextBox ID="TextBoxId" runat="server" ReadOnly="true" /></p>
    <p>Nombre<br /><asp:TextBox ID="TextBoxNombreProducto" runat="server" MaxLength="150" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNombreProducto" runat="server" ControlToValidate="TextBoxNombreProducto" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Descripción<br /><asp:TextBox ID="TextBoxDescripcionProducto" runat="server" MaxLength="250" Columns="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorDescripcionProducto" runat="server" ControlToValidate="TextBoxDescripcionProducto" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Precio unitario<br /><asp:TextBox ID="TextBoxPrecioUnitario" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorPrecioUnitario" runat="server" ControlToValidate="TextBoxPrecioUnitario" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorPrecioUnitario" runat="server" ControlToValidate="TextBoxPrecioUnitario" Type="Double" MinimumValue="0" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Impuesto (%)<br /><asp:TextBox ID="TextBoxImpuesto" runat="server" MaxLength="6" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorImpuesto" runat="server" ControlToValidate="TextBoxImpuesto" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorImpuesto" runat="server" ControlToValidate="TextBoxImpuesto" Operator="DataTypeCheck" Type="Double" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Categoría<br /><asp:DropDownList ID="DropDownListCategoriaProductoCanastilla" runat="server" />
        <asp:CompareValidator ID="CompareValidatorCategoriaProductoCanastilla" runat="server" ControlToValidate="DropDownListCategoriaProductoCanastilla" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Código sistema<br /><asp:TextBox ID="TextBoxCodigoSistema" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorCodigoSistema" runat="server" ControlToValidate="TextBoxCodigoSistema" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Código de barras<br /><asp:TextBox ID="TextBoxCodigoBarras" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorCodigoBarras" runat="server" ControlToValidate="TextBoxCodigoBarras" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Activo<br /><asp:DropDownList ID="DropDownListActivo" runat="server">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="True">Si</asp:ListItem>
            <asp:ListItem Value="False">No</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorActivo" runat="server" ControlToValidate="DropDownListActivo" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Control de inventario<br /><asp:DropDownList ID="DropDownListControlInventario" runat="server">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="True">Si</asp:ListItem>
            <asp:ListItem Value="False">No</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorControlInventario" runat="server" ControlToValidate="DropDownListControlInventario" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
