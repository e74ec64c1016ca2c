<%@ Page Title="Actualizar posición" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="Actualizar_Posicion.aspx.cs" Inherits="IOTWebApp.ActualizarPosicion" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Actualizar posición</h2>
    <p>Id<br /><asp:TextBox ID="TextBoxId" runat="server" ReadOnly="true" /></p>
    <p>No. posición<br /><asp:TextBox ID="TextBoxNumeroPosicionLocal" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNumeroPosicionLocal" runat="server" ControlToValidate="TextBoxNumeroPosicionLocal" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorNumeroPosicionLocal" runat="server" ControlToValidate="TextBoxNumeroPosicionLocal" Type="Integer" MinimumValue="1" MaximumValue="9999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>No. grados<br /><asp:TextBox ID="TextBoxNumeroGrados" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNumeroGrados" runat="server" ControlToValidate="TextBoxNumeroGrados" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorNumeroGrados" runat="server" ControlToValidate="TextBoxNumeroGrados" Type="Integer" MinimumValue="1" MaximumValue="9" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>Dispensador<br /><asp:DropDownList ID="DropDownListDispensador" runat="server"></asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorDispensador" runat="server" ControlToValidate="DropDownListDispensador" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>No. impresora<br /><asp:TextBox ID="TextBoxNoImpresora" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNoImpresora" runat="server" ControlToValidate="TextBoxNoImpresora" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorNoImpresora" runat="server" ControlToValidate="TextBoxNoImpresora" Type="Integer" MinimumValue="0" MaximumValue="9999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>No. iButton<br /><asp:TextBox ID="TextBoxNoIbutton" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNoIbutton" runat="server" ControlToValidate="TextBoxNoIbutton" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorNoIbutton" runat="server" ControlToValidate="TextBoxNoIbutton" Type="Integer" MinimumValue="0" MaximumValue="9999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>No. tag<br /><asp:TextBox ID="TextBoxNoTag" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNoTag" runat="server" ControlToValidate="TextBoxNoTag" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorNoTag" runat="server" ControlToValidate="TextBoxNoTag" Type="Integer" MinimumValue="0" MaximumValue="9999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p>No. banda<br /><asp:TextBox ID="TextBoxNoBanda" runat="server" MaxLength="50" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNoBanda" runat="server" ControlToValidate="TextBoxNoBanda" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorNoBanda" runat="server" ControlToValidate="TextBoxNoBanda" Type="Integer" MinimumValue="0" MaximumValue="9999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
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
