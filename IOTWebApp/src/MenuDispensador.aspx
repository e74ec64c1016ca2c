<%@ Page Title="Dispensador" Language="C#" MasterPageFile="~/Interna.Master" AutoEventWireup="true" CodeBehind="MenuDispensador.aspx.cs" Inherits="IOTWebApp.MenuDispensador" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Dispensador <asp:RadioButton ID="RadioButtonNumeroDispensador" runat="server" /></h2>
    <p>Posición</p>
    <asp:RadioButtonList ID="RadioButtonListPosicion" runat="server" RepeatDirection="Horizontal" AutoPostBack="true"
        OnSelectedIndexChanged="RadioButtonListPosicion_SelectedIndexChanged" OnDataBound="RadioButtonListPosicion_DataBound" />
    <asp:HiddenField ID="HiddenFieldIdPosicion" runat="server" />
    <p>Producto</p>
    <asp:RadioButtonList ID="RadioButtonListFamiliaProducto" runat="server" RepeatDirection="Horizontal" />
    <asp:Label ID="LabelFamiliasProducto" runat="server" Visible="false" />
    <p><asp:Button ID="ButtonDinero" runat="server" Text="Dinero" OnClick="ButtonDinero_Click" />
        <asp:Button ID="ButtonVolumen" runat="server" Text="Volumen" OnClick="ButtonVolumen_Click" />
        <asp:Button ID="ButtonLleno" runat="server" Text="Lleno" OnClick="ButtonLleno_Click" /></p>
    <asp:Label ID="LabelMensaje" runat="server" Visible="false" />
</asp:Content>
