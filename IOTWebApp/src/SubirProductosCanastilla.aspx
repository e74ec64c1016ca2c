<%@ Page Title="Subir productos canastilla" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="SubirProductosCanastilla.aspx.cs" Inherits="IOTWebApp.SubirProductosCanastilla" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Subir productos de canastilla</h2>
    <p><a href="MenuCanastilla.aspx">Canastilla</a>
        <asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonExportarExcel_Click">Exportar productos a Excel</asp:LinkButton></p>
    <p>Archivo .xls o .xlsx (primera hoja, encabezado en la fila 1; columnas Nombre, Descripción, Código de barras, Código sistema, Precio, Impuesto).
        Los productos con un código de sistema que ya existe se actualizan; los demás se crean.<br />
        <asp:FileUpload ID="FileUpload1" runat="server" />
        <asp:LinkButton ID="LinkButtonImportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonImportarExcel_Click">Importar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
