<%@ Page Title="Cargue masivo canastilla" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="CargueMasivoCanastilla.aspx.cs" Inherits="IOTWebApp.CargueMasivoCanastilla" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Cargue masivo de productos de canastilla</h2>
    <p>Archivo .csv separado por punto y coma, sin encabezado, una línea por producto:<br />
        Categoría;Producto;Descripción;Precio;Impuesto;Código sistema;Código de barras<br />
        <asp:FileUpload ID="FileUploadTablaAforo" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorArchivo" runat="server" ControlToValidate="FileUploadTablaAforo" ErrorMessage="Seleccione un archivo" Display="Dynamic" /></p>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
