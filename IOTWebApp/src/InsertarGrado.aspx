<%@ Page Title="Adicionar grado" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="InsertarGrado.aspx.cs" Inherits="IOTWebApp.InsertarGrado" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Adicionar grado</h2>
    <p>No. grado<br /><asp:TextBox ID="TextBoxNumeroGradoLocal" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNumeroGradoLocal" runat="server" ControlToValidate="TextBoxNumeroGradoLocal" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorNumeroGradoLocal" runat="server" ControlToValidate="TextBoxNumeroGradoLocal" Type="Integer" MinimumValue="1" MaximumValue="9" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Tanque<br /><asp:DropDownList ID="DropDownListTanque" runat="server"></asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorTanque" runat="server" ControlToValidate="DropDownListTanque" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Nivel precio<br /><asp:DropDownList ID="DropDownListNivelPrecio" runat="server"></asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorNivelPrecio" runat="server" ControlToValidate="DropDownListNivelPrecio" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Posición<br /><asp:DropDownList ID="DropDownListPosicion" runat="server"></asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorPosicion" runat="server" ControlToValidate="DropDownListPosicion" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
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
