<%@ Page Title="Tabla de aforo" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="InsertarTablaAforo.aspx.cs" Inherits="IOTWebApp.InsertarTablaAforo" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Tabla de aforo</h2>
    <p>Tanque<br /><asp:DropDownList ID="DropDownListTanque" runat="server" />
        <asp:CompareValidator ID="CompareValidatorTanque" runat="server" ControlToValidate="DropDownListTanque" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Tipo de operación<br /><asp:DropDownList ID="DropDownListTipoOperacion" runat="server" AutoPostBack="true" CausesValidation="false" OnSelectedIndexChanged="DropDownListTipoOperacion_SelectedIndexChanged">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="CarguePorArchivo">Cargue por archivo</asp:ListItem>
            <asp:ListItem Value="CargueManual">Cargue manual</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorTipoOperacion" runat="server" ControlToValidate="DropDownListTipoOperacion" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Una línea por altura: altura;volumen<br />
        <asp:TextBox ID="TextBoxTablaAforo" runat="server" TextMode="MultiLine" Rows="10" Columns="40" Visible="false" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorTablaAforo" runat="server" ControlToValidate="TextBoxTablaAforo" ErrorMessage="Campo requerido" Display="Dynamic" Visible="false" />
        <asp:FileUpload ID="FileUploadTablaAforo" runat="server" Visible="false" /></p>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
