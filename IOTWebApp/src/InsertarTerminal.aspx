<%@ Page Title="Adicionar terminal" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="InsertarTerminal.aspx.cs" Inherits="IOTWebApp.InsertarTerminal" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Adicionar terminal</h2>
    <p>No. terminal<br /><asp:TextBox ID="TextBoxNumeroTerminalLocal" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNumeroTerminalLocal" runat="server" ControlToValidate="TextBoxNumeroTerminalLocal" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>IMEI<br /><asp:TextBox ID="TextBoxImei" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorImei" runat="server" ControlToValidate="TextBoxImei" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Tipo<br /><asp:TextBox ID="TextBoxTipo" runat="server" MaxLength="20" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorTipo" runat="server" ControlToValidate="TextBoxTipo" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Imprimir<br /><asp:DropDownList ID="DropDownListImprimir" runat="server">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="True">Si</asp:ListItem>
            <asp:ListItem Value="False">No</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorImprimir" runat="server" ControlToValidate="DropDownListImprimir" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Lector de banda<br /><asp:DropDownList ID="DropDownListLectorBanda" runat="server">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="True">Si</asp:ListItem>
            <asp:ListItem Value="False">No</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorLectorBanda" runat="server" ControlToValidate="DropDownListLectorBanda" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Activa<br /><asp:DropDownList ID="DropDownListActivo" runat="server">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="True">Si</asp:ListItem>
            <asp:ListItem Value="False">No</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorActivo" runat="server" ControlToValidate="DropDownListActivo" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
