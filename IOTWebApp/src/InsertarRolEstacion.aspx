<%@ Page Title="Adicionar rol estación" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="InsertarRolEstacion.aspx.cs" Inherits="IOTWebApp.InsertarRolEstacion" %>
<%@ Register TagPrefix="iot" Namespace="IOTWebApp" Assembly="IOTWebApp" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        // Un clic en una casilla del arbol envia la pagina para que el servidor marque o desmarque sus hijos.
        function postBackByObject() {
            var o = window.event.target || window.event.srcElement;
            if (o.tagName == "INPUT" && o.type == "checkbox") { __doPostBack("", ""); }
        }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Adicionar rol estación</h2>
    <p>Nombre rol<br /><asp:TextBox ID="TextBoxNombreRol" runat="server" MaxLength="100" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNombreRol" runat="server" ControlToValidate="TextBoxNombreRol" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
    <p>Activo<br /><asp:DropDownList ID="DropDownListActivo" runat="server">
            <asp:ListItem Value="-1">Seleccionar</asp:ListItem>
            <asp:ListItem Value="True">Si</asp:ListItem>
            <asp:ListItem Value="False">No</asp:ListItem>
        </asp:DropDownList>
        <asp:CompareValidator ID="CompareValidatorActivo" runat="server" ControlToValidate="DropDownListActivo" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Permisos</p>
    <iot:TreeViewPermisos ID="TreeViewRoles" runat="server" ShowCheckBoxes="All" OnTreeNodeCheckChanged="TreeViewRoles_TreeNodeCheckChanged" />
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Cancelar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonConfirmar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConfirmar_Click">Confirmar</asp:LinkButton></p>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
