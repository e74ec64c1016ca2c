<%@ Page Title="Adicionar resolución de facturación" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="InsertarResolucionFacturacion.aspx.cs" Inherits="IOTWebApp.InsertarResolucionFacturacion" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h3>Adicionar resolución de facturación</h3>
    <p>Número documento<br />
        <asp:TextBox ID="TextBoxNumeroDocumento" runat="server" MaxLength="50"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNumeroDocumento" runat="server" ControlToValidate="TextBoxNumeroDocumento" ErrorMessage="Requerido" Display="Dynamic"></asp:RequiredFieldValidator></p>
    <p>Fecha inicio (aaaa-mm-dd)<br />
        <asp:TextBox ID="TextBoxFechaInicio" runat="server"></asp:TextBox>
        <asp:Image ID="ImageCalendarioFechaInicio" runat="server" AlternateText="" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaInicio" runat="server" TargetControlID="TextBoxFechaInicio" PopupButtonID="ImageCalendarioFechaInicio" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFechaInicio" runat="server" ControlToValidate="TextBoxFechaInicio" ErrorMessage="Requerido" Display="Dynamic"></asp:RequiredFieldValidator>
        <asp:CompareValidator ID="CompareValidatorFechaInicio" runat="server" ControlToValidate="TextBoxFechaInicio" Type="Date" Operator="DataTypeCheck" ErrorMessage="Fecha no válida" Display="Dynamic"></asp:CompareValidator></p>
    <p>Fecha final (aaaa-mm-dd)<br />
        <asp:TextBox ID="TextBoxFechaFinal" runat="server"></asp:TextBox>
        <asp:Image ID="ImageFechaFinal" runat="server" AlternateText="" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaFinal" runat="server" TargetControlID="TextBoxFechaFinal" PopupButtonID="ImageFechaFinal" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFechaFinal" runat="server" ControlToValidate="TextBoxFechaFinal" ErrorMessage="Requerido" Display="Dynamic"></asp:RequiredFieldValidator>
        <asp:CompareValidator ID="CompareValidatorFechaFinalFormato" runat="server" ControlToValidate="TextBoxFechaFinal" Type="Date" Operator="DataTypeCheck" ErrorMessage="Fecha no válida" Display="Dynamic"></asp:CompareValidator>
        <asp:CompareValidator ID="CompareValidatorFechaFinalValor" runat="server" ControlToValidate="TextBoxFechaFinal" ControlToCompare="TextBoxFechaInicio" Type="Date" Operator="GreaterThanEqual" ErrorMessage="Debe ser posterior a la fecha inicio" Display="Dynamic"></asp:CompareValidator></p>
    <p>Clave técnica<br />
        <asp:TextBox ID="TextBoxClaveTecnica" runat="server" MaxLength="200"></asp:TextBox></p>
    <p>Número inicial<br />
        <asp:TextBox ID="TextBoxNumeroInicial" runat="server"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNumeroInicial" runat="server" ControlToValidate="TextBoxNumeroInicial" ErrorMessage="Requerido" Display="Dynamic"></asp:RequiredFieldValidator>
        <asp:RegularExpressionValidator ID="RegularExpressionValidatorNumeroInicial" runat="server" ControlToValidate="TextBoxNumeroInicial" ValidationExpression="^\d{1,9}$" ErrorMessage="Solo números" Display="Dynamic"></asp:RegularExpressionValidator></p>
    <p>Número final<br />
        <asp:TextBox ID="TextBoxNumeroFinal" runat="server"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNumeroFinal" runat="server" ControlToValidate="TextBoxNumeroFinal" ErrorMessage="Requerido" Display="Dynamic"></asp:RequiredFieldValidator>
        <asp:RegularExpressionValidator ID="RegularExpressionValidatosNumeroFinal" runat="server" ControlToValidate="TextBoxNumeroFinal" ValidationExpression="^\d{1,9}$" ErrorMessage="Solo números" Display="Dynamic"></asp:RegularExpressionValidator></p>
    <p>Prefijo<br />
        <asp:TextBox ID="TextBoxPrefijo" runat="server" MaxLength="10"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorPrefijo" runat="server" ControlToValidate="TextBoxPrefijo" ErrorMessage="Requerido" Display="Dynamic"></asp:RequiredFieldValidator></p>
    <p>Activa<br />
        <asp:DropDownList ID="DropDownListActivo" runat="server">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="True">Sí</asp:ListItem>
            <asp:ListItem Value="False">No</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorActivo" runat="server" ControlToValidate="DropDownListActivo" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione" Display="Dynamic"></asp:CompareValidator></p>
    <p>Días de alerta<br />
        <asp:TextBox ID="TextBoxDiasAlerta" runat="server"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorDiasAlerta" runat="server" ControlToValidate="TextBoxDiasAlerta" ErrorMessage="Requerido" Display="Dynamic"></asp:RequiredFieldValidator>
        <asp:RegularExpressionValidator ID="RegularExpressionValidatorDiasAlerta" runat="server" ControlToValidate="TextBoxDiasAlerta" ValidationExpression="^\d{1,4}$" ErrorMessage="Solo números" Display="Dynamic"></asp:RegularExpressionValidator></p>
    <p>Facturas de alerta<br />
        <asp:TextBox ID="TextBoxFacturasAlerta" runat="server"></asp:TextBox>
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFacturasAlerta" runat="server" ControlToValidate="TextBoxFacturasAlerta" ErrorMessage="Requerido" Display="Dynamic"></asp:RequiredFieldValidator>
        <asp:RegularExpressionValidator ID="RegularExpressionValidatorFacturasAlerta" runat="server" ControlToValidate="TextBoxFacturasAlerta" ValidationExpression="^(10|20|50|100|200|500|1000)$" ErrorMessage="Valores: 10, 20, 50, 100, 200, 500 o 1000" Display="Dynamic"></asp:RegularExpressionValidator></p>
    <p>Tipo resolución<br />
        <asp:DropDownList ID="DropDownListTipoResolucion" runat="server">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="Combustible">Combustible</asp:ListItem>
            <asp:ListItem Value="Canasta">Canasta</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorTipoResolucion" runat="server" ControlToValidate="DropDownListTipoResolucion" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione" Display="Dynamic"></asp:CompareValidator></p>
    <p>Tipo facturación<br />
        <asp:DropDownList ID="DropDownListTipoFacturacion" runat="server">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="Facturacion POS">Facturación POS</asp:ListItem>
            <asp:ListItem Value="Facturacion Electronica">Facturación electrónica</asp:ListItem>
            <asp:ListItem Value="Facturacion Contingencia">Facturación contingencia</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorTipoFacturacion" runat="server" ControlToValidate="DropDownListTipoFacturacion" ValueToCompare="-1" Operator="NotEqual" ErrorMessage="Seleccione" Display="Dynamic"></asp:CompareValidator></p>
    <asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
    <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton>
    <asp:Label ID="LabelMensaje" runat="server"></asp:Label>
</asp:Content>
