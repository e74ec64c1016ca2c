<%@ Page Title="Actualizar corte programado" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ActualizarCorteProgramado.aspx.cs" Inherits="IOTWebApp.ActualizarCorteProgramado" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Actualizar corte programado</h2>
    <p>Id<br /><asp:TextBox ID="TextBoxId" runat="server" ReadOnly="true" /></p>
    <p>Día<br /><asp:DropDownList ID="DropDownListDia" runat="server" />
        <asp:CompareValidator ID="CompareValidatorDia" runat="server" ControlToValidate="DropDownListDia" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p><asp:Label ID="LabelHora" runat="server" Text="Hora" /><br /><asp:DropDownList ID="DropDownListHora" runat="server" />
        <asp:CompareValidator ID="CompareValidatorHora" runat="server" ControlToValidate="DropDownListHora" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p><asp:Label ID="LabelMinutos" runat="server" Text="Minutos" /><br /><asp:DropDownList ID="DropDownListMinuto" runat="server" />
        <asp:CompareValidator ID="CompareValidatorMinuto" runat="server" ControlToValidate="DropDownListMinuto" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Sincronizado<br /><asp:TextBox ID="TextBox2" runat="server" ReadOnly="true" /></p>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
