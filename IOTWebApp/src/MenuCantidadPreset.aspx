<%@ Page Title="Cantidad del preset" Language="C#" MasterPageFile="~/Interna.Master" AutoEventWireup="true" CodeBehind="MenuCantidadPreset.aspx.cs" Inherits="IOTWebApp.MenuCantidadPreset" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Preset</h2>
    <p>Dispensador <asp:RadioButton ID="RadioButtonNumeroDispensador" runat="server" />
        Posición <asp:RadioButton ID="RadioButtonPosocion" runat="server" />
        Producto <asp:RadioButton ID="RadioButtonFamiliaProducto" runat="server" />
        Tipo <asp:RadioButton ID="RadioButtonTipoProgramacion" runat="server" /></p>
    <asp:RadioButtonList ID="RadioButtonListValor" runat="server" RepeatDirection="Horizontal" />
    <p><asp:Label ID="LabelSeleccione" runat="server" Text="Cantidad:" />
        <asp:TextBox ID="TextBoxCandidad" runat="server" MaxLength="12" Columns="12" /></p>
    <p><asp:Button ID="ButtonEnviarPreset" runat="server" Text="Enviar preset" OnClick="ButtonEnviarPreset_Click" /></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
