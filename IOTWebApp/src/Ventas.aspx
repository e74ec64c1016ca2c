<%@ Page Title="Ventas combustible" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="Ventas.aspx.cs" Inherits="IOTWebApp.Ventas" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <script type="text/javascript">
        // Marca o desmarca todas las casillas de la lista que acompaña al botón.
        function alternarTodos(boton) {
            var marcar = boton.value == "Seleccionar todos";
            var cajas = boton.parentNode.getElementsByTagName("input");
            for (var i = 0; i < cajas.length; i++) { if (cajas[i].type == "checkbox") cajas[i].checked = marcar; }
            boton.value = marcar ? "Deseleccionar todos" : "Seleccionar todos";
            return false;
        }
    </script>
    <h3>Ventas combustible</h3>
    <p>
        Recibo <asp:TextBox ID="TextBoxRecibo" runat="server" Width="80px"></asp:TextBox>
        <asp:CompareValidator ID="CompareValidatorRecibo" runat="server" ControlToValidate="TextBoxRecibo" Type="Integer" Operator="DataTypeCheck" ErrorMessage="Número" Display="Dynamic"></asp:CompareValidator>
        Dinero <asp:TextBox ID="TextBoxDinero" runat="server" Width="90px"></asp:TextBox>
        Galones <asp:TextBox ID="TextBoxGalones" runat="server" Width="70px"></asp:TextBox>
        Placa <asp:TextBox ID="TextBoxPlaca" runat="server" Width="80px"></asp:TextBox>
    </p>
    <p>
        Desde <asp:TextBox ID="TextBoxFechaInicial" runat="server" Width="100px"></asp:TextBox>
        <asp:Image ID="ImageCalendarioFechaInicial" runat="server" AlternateText="" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaInicial" runat="server" TargetControlID="TextBoxFechaInicial" PopupButtonID="ImageCalendarioFechaInicial" Format="yyyy-MM-dd" />
        Hasta <asp:TextBox ID="TextBoxFechaFinal" runat="server" Width="100px"></asp:TextBox>
        <asp:Image ID="ImageCalendarioFechaFinal" runat="server" AlternateText="" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtenderFechaFinal" runat="server" TargetControlID="TextBoxFechaFinal" PopupButtonID="ImageCalendarioFechaFinal" Format="yyyy-MM-dd" />
        Islero <asp:DropDownList ID="DropDownListIslero" runat="server"></asp:DropDownList>
    </p>
    <div>Posiciones <asp:Button ID="ButtonPosiciones" runat="server" Text="Deseleccionar todos" OnClientClick="return alternarTodos(this);" UseSubmitBehavior="false" />
        <asp:CheckBoxList ID="PosicionesList" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"></asp:CheckBoxList></div>
    <div>Productos <asp:Button ID="ButtonProductos" runat="server" Text="Deseleccionar todos" OnClientClick="return alternarTodos(this);" UseSubmitBehavior="false" />
        <asp:CheckBoxList ID="ProductosList" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"></asp:CheckBoxList></div>
    <div>Tipo transacción <asp:Button ID="ButtonTipoTransaccion" runat="server" Text="Deseleccionar todos" OnClientClick="return alternarTodos(this);" UseSubmitBehavior="false" />
        <asp:CheckBoxList ID="TipoTransaccionList" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"></asp:CheckBoxList></div>
    <p>
        <asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonLimpiar" runat="server" CssClass="btn btn-info" CausesValidation="false" OnClick="LinkButtonLimpiar_Click">Limpiar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonActualizar" runat="server" CssClass="btn btn-info" CausesValidation="false" OnClick="LinkButtonActualizar_Click">Actualizar</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" CausesValidation="false" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonVentasMes" runat="server" CssClass="btn btn-info" CausesValidation="false" OnClick="LinkButtonExportarVentasMes_Click">Ventas del mes (.xlsx)</asp:LinkButton>
    </p>
    <div id="LabelMensaje" runat="server" class="alert alert-danger" visible="false"></div>
    <asp:GridView ID="GridViewVentas" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" DataKeyNames="IdVenta"
        OnPageIndexChanging="GridViewVentas_PageIndexChanging" OnRowCommand="GridViewVentas_RowCommand">
        <Columns>
            <asp:BoundField DataField="IdVentaLocal" HeaderText="Recibo" />
            <asp:BoundField DataField="FechaFinal" HeaderText="Fecha" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            <asp:BoundField DataField="NumeroPosicionLocal" HeaderText="Posición" />
            <asp:BoundField DataField="NombreProducto" HeaderText="Producto" />
            <asp:BoundField DataField="Volumen" HeaderText="Galones" DataFormatString="{0:n3}" />
            <asp:BoundField DataField="Precio" HeaderText="Precio" DataFormatString="{0:n0}" />
            <asp:BoundField DataField="Dinero" HeaderText="Dinero" DataFormatString="{0:n0}" />
            <asp:BoundField DataField="Placa" HeaderText="Placa" />
            <asp:BoundField DataField="NombreTipoTransaccion" HeaderText="Tipo" />
            <asp:BoundField DataField="Nombres" HeaderText="Islero" />
            <asp:ButtonField CommandName="Select" Text="Ver" />
        </Columns>
    </asp:GridView>
</asp:Content>
