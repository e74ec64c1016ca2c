<%@ Page Title="Adicionar cuenta" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="InsertarCuentaClienteEDS.aspx.cs" Inherits="IOTWebApp.InsertarCuentaClienteEDS" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Adicionar cuenta de cliente</h2>
    <p>Nombre<br /><asp:TextBox ID="TextBoxNombre" runat="server" MaxLength="100" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNombre" runat="server" ControlToValidate="TextBoxNombre" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Cliente<br /><asp:DropDownList ID="DropDownListClienteEDS" runat="server" />
        <asp:CompareValidator ID="CompareValidatorClienteEDS" runat="server" ControlToValidate="DropDownListClienteEDS" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Tipo de cuenta<br /><asp:DropDownList ID="DropDownListTipoCuentaCliente" runat="server" />
        <asp:CompareValidator ID="CompareValidatorTipoCuentaCliente" runat="server" ControlToValidate="DropDownListTipoCuentaCliente" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Nivel de precio<br /><asp:DropDownList ID="DropDownListNivelPrecio" runat="server" />
        <asp:CompareValidator ID="CompareValidatorNivelPrecio" runat="server" ControlToValidate="DropDownListNivelPrecio" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Cupo apertura<br /><asp:TextBox ID="TextBoxCupoApertura" runat="server" MaxLength="18" />
        <asp:RangeValidator ID="RangeValidatorCupoApertura" runat="server" ControlToValidate="TextBoxCupoApertura" Type="Double" MinimumValue="0" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Saldo actual<br /><asp:TextBox ID="TextBoxSaldoActual" runat="server" MaxLength="18" />
        <asp:RangeValidator ID="RangeValidatorSaldoActual" runat="server" ControlToValidate="TextBoxSaldoActual" Type="Double" MinimumValue="0" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Fecha creación<br /><asp:TextBox ID="TextBoxFechaCreacion" runat="server" MaxLength="10" />
        <asp:Image ID="ImageCalendarioFechaCreacion" runat="server" Visible="false" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaCreacion" runat="server" TargetControlID="TextBoxFechaCreacion" PopupButtonID="ImageCalendarioFechaCreacion" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFechaCreacion" runat="server" ControlToValidate="TextBoxFechaCreacion" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorFechaCreacion" runat="server" ControlToValidate="TextBoxFechaCreacion" Operator="DataTypeCheck" Type="Date" ErrorMessage="Fecha no válida (aaaa-mm-dd)" Display="Dynamic" /></p>
    <p>Fecha finalización<br /><asp:TextBox ID="TextBoxFechaFinalizacion" runat="server" MaxLength="10" />
        <asp:Image ID="ImageFechaFinalizacion" runat="server" Visible="false" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaFinalizacion" runat="server" TargetControlID="TextBoxFechaFinalizacion" PopupButtonID="ImageFechaFinalizacion" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFechaFinalizacion" runat="server" ControlToValidate="TextBoxFechaFinalizacion" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorFechaFinalizacionFormato" runat="server" ControlToValidate="TextBoxFechaFinalizacion" Operator="DataTypeCheck" Type="Date" ErrorMessage="Fecha no válida (aaaa-mm-dd)" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorFechaFinalizacionValor" runat="server" ControlToValidate="TextBoxFechaFinalizacion" ControlToCompare="TextBoxFechaCreacion" Operator="GreaterThan" Type="Date" ErrorMessage="Debe ser posterior a la fecha de creación" Display="Dynamic" /></p>
    <p>Centro de costo<br /><asp:TextBox ID="TextBoxCentroCosto" runat="server" MaxLength="50" /></p>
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
