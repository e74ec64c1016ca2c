<%@ Page Title="Mensajes a tarjeta SKY" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="TransmisionMensajesTarjetaSky.aspx.cs" Inherits="IOTWebApp.TransmisionMensajesTarjetaSky" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Mensajes a tarjeta SKY</h2>
    <p>Tarjeta <asp:DropDownList ID="DropDownListTarjetaSky" runat="server" />
        <asp:CompareValidator ID="CompareValidatorTarjetaSky" runat="server" ControlToValidate="DropDownListTarjetaSky" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione la tarjeta" Display="Dynamic" /></p>
    <p>Mensaje <asp:DropDownList ID="DropDownListTipoMensaje" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListTipoMensaje_SelectedIndexChanged">
            <asp:ListItem Value="-1" Text="Seleccionar" />
            <asp:ListItem Value="0" Text="Estado actual" />
            <asp:ListItem Value="2" Text="Solicitar configuración" />
            <asp:ListItem Value="6" Text="Solicitar totales" />
            <asp:ListItem Value="9" Text="Seleccionar modo de trabajo" />
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorTipoMensaje" runat="server" ControlToValidate="DropDownListTipoMensaje" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione el mensaje" Display="Dynamic" /></p>
    <asp:Panel ID="PanelSeleccionaModoTrabajo" runat="server" Visible="false">
        <p>Modo de trabajo <asp:DropDownList ID="DropDownListModoTrabajo" runat="server">
                <asp:ListItem Value="-1" Text="Seleccionar" />
                <asp:ListItem Value="0" Text="Modo 0" />
                <asp:ListItem Value="1" Text="Modo 1" />
            </asp:DropDownList>
            <asp:CompareValidator ID="CompareValidatorModoTrabajo" runat="server" ControlToValidate="DropDownListModoTrabajo" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione el modo de trabajo" Display="Dynamic" /></p>
        <p>Modo de emulación <asp:DropDownList ID="DropDownListModoEmulacion" runat="server">
                <asp:ListItem Value="-1" Text="Seleccionar" />
                <asp:ListItem Value="0" Text="Modo 0" />
                <asp:ListItem Value="1" Text="Modo 1" />
            </asp:DropDownList>
            <asp:CompareValidator ID="CompareValidatorModoEmulacion" runat="server" ControlToValidate="DropDownListModoEmulacion" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione el modo de emulación" Display="Dynamic" /></p>
    </asp:Panel>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Enviar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
