<%@ Page Title="Actualizar módulo estación" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ActualizarModuloEstacion.aspx.cs" Inherits="IOTWebApp.ActualizarModuloEstacion" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Actualizar módulo de la estación</h2>
    <p>Id<br /><asp:TextBox ID="TextBoxId" runat="server" ReadOnly="true" /></p>
    <p>Módulo<br /><asp:TextBox ID="TextBoxModuloSKY" runat="server" ReadOnly="true" /></p>
    <p>Parámetros de configuración<br /><asp:TextBox ID="TextBoxParametrosConfig" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /><br />
        <asp:Label ID="LabelEjemploParametrosConfig" runat="server" /></p>
    <p>Precio<br /><asp:TextBox ID="TextBoxPrecio" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorPrecio" runat="server" ControlToValidate="TextBoxPrecio" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorPrecio" runat="server" ControlToValidate="TextBoxPrecio" Type="Double" MinimumValue="0" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Fecha inicio operación<br /><asp:TextBox ID="TextBoxFechaInicioOperacion" runat="server" MaxLength="10" />
        <asp:Image ID="ImageCalendarioFechaInicioOperacion" runat="server" Visible="false" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaInicioOperacion" runat="server" TargetControlID="TextBoxFechaInicioOperacion" PopupButtonID="ImageCalendarioFechaInicioOperacion" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFechaInicioOperacion" runat="server" ControlToValidate="TextBoxFechaInicioOperacion" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorFechaInicioOperacion" runat="server" ControlToValidate="TextBoxFechaInicioOperacion" Operator="DataTypeCheck" Type="Date" ErrorMessage="Fecha no válida (aaaa-mm-dd)" Display="Dynamic" /></p>
    <p>Fecha vencimiento licencia<br /><asp:TextBox ID="TextBoxFechaVencimientoLicencia" runat="server" MaxLength="10" />
        <asp:Image ID="ImageCalendarioFechaVencimientoLicencia" runat="server" Visible="false" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaVencimientoLicencia" runat="server" TargetControlID="TextBoxFechaVencimientoLicencia" PopupButtonID="ImageCalendarioFechaVencimientoLicencia" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFechaVencimientoLicencia" runat="server" ControlToValidate="TextBoxFechaVencimientoLicencia" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorFechaVencimientoLicencia" runat="server" ControlToValidate="TextBoxFechaVencimientoLicencia" Operator="DataTypeCheck" Type="Date" ErrorMessage="Fecha no válida (aaaa-mm-dd)" Display="Dynamic" /></p>
    <p>Fecha renovación contrato<br /><asp:TextBox ID="TextBoxFechaRenovacionContrato" runat="server" MaxLength="10" />
        <asp:Image ID="ImageCalendarioFechaRenovacionContrato" runat="server" Visible="false" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaRenovacionContrato" runat="server" TargetControlID="TextBoxFechaRenovacionContrato" PopupButtonID="ImageCalendarioFechaRenovacionContrato" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFechaRenovacionContrato" runat="server" ControlToValidate="TextBoxFechaRenovacionContrato" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:CompareValidator ID="CompareValidatorFechaRenovacionContrato" runat="server" ControlToValidate="TextBoxFechaRenovacionContrato" Operator="DataTypeCheck" Type="Date" ErrorMessage="Fecha no válida (aaaa-mm-dd)" Display="Dynamic" /></p>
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
