<%@ Page Title="Programar precio" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="InsertarPrecioProductoProgramado.aspx.cs" Inherits="IOTWebApp.InsertarPrecioProductoProgramado" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Programar precio</h2>
    <p>Producto<br /><asp:DropDownList ID="DropDownListProducto" runat="server" />
        <asp:CompareValidator ID="CompareValidatorProducto" runat="server" ControlToValidate="DropDownListProducto" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Precio<br /><asp:TextBox ID="TextBoxPrecio" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorPrecio" runat="server" ControlToValidate="TextBoxPrecio" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorValorPrecio" runat="server" ControlToValidate="TextBoxPrecio" Type="Double" MinimumValue="1" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Nivel de precio<br /><asp:DropDownList ID="DropDownListNivelPrecio" runat="server" />
        <asp:ImageButton ID="ImgNewNivel" runat="server" AlternateText="Nuevo nivel" ToolTip="Agregar nivel de precio" CausesValidation="false" OnClick="ImgNewNivel_Click" />
        <asp:CompareValidator ID="CompareValidatorNivelPrecio" runat="server" ControlToValidate="DropDownListNivelPrecio" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Tipo de operación<br /><asp:DropDownList ID="DropDownListTipoOperacion" runat="server" AutoPostBack="true" CausesValidation="false" OnSelectedIndexChanged="DropDownListTipoOperacion_SelectedIndexChanged">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="EnLinea">En línea</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorTipoOperacion" runat="server" ControlToValidate="DropDownListTipoOperacion" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p><asp:Label ID="LabelFecha" runat="server" Text="Fecha (aaaa-mm-dd)" Visible="false" /><br />
        <asp:TextBox ID="TextBoxFecha" runat="server" MaxLength="10" Visible="false" />
        <asp:Image ID="ImageCalendarioFecha" runat="server" Visible="false" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaInicial" runat="server" TargetControlID="TextBoxFecha" PopupButtonID="ImageCalendarioFecha" Format="yyyy-MM-dd" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorFecha" runat="server" ControlToValidate="TextBoxFecha" ErrorMessage="Campo requerido" Display="Dynamic" Visible="false" />
        <asp:CompareValidator ID="CompareValidatorLatitud" runat="server" ControlToValidate="TextBoxFecha" Operator="DataTypeCheck" Type="Date" ErrorMessage="Fecha no válida (aaaa-mm-dd)" Display="Dynamic" Visible="false" /></p>
    <p><asp:Label ID="LabelHora" runat="server" Text="Hora" Visible="false" /><br />
        <asp:DropDownList ID="DropDownListHora" runat="server" Visible="false" />
        <asp:CompareValidator ID="CompareValidatorHora" runat="server" ControlToValidate="DropDownListHora" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" Visible="false" />
        <asp:Label ID="LabelMinutos" runat="server" Text="Minutos" Visible="false" />
        <asp:DropDownList ID="DropDownListMinuto" runat="server" Visible="false" />
        <asp:CompareValidator ID="CompareValidatorMinuto" runat="server" ControlToValidate="DropDownListMinuto" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" Visible="false" /></p>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
