<%@ Page Title="Personalización recibo" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="ActualizarPersonalizacionRecibo.aspx.cs" Inherits="IOTWebApp.ActualizarPersonalizacionRecibo" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Personalización del recibo</h2>
    <p><asp:Label ID="LabelMensajeEstadoPersonalizacionRecibo" runat="server" /></p>
    <p>Encabezado<br /><asp:TextBox ID="TextBoxEncabezado" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorEncabezado" runat="server" ControlToValidate="TextBoxEncabezado" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Pie de página<br /><asp:TextBox ID="TextBoxPieDePagina" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorPieDePagina" runat="server" ControlToValidate="TextBoxPieDePagina" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
