<%@ Page Title="Horas felices" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="InsertarHoraFeliz.aspx.cs" Inherits="IOTWebApp.InsertarHoraFeliz" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Horas felices</h2>
    <p>Días<br /><asp:CheckBoxList ID="CheckBoxListDias" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
            <asp:ListItem>Domingo</asp:ListItem>
            <asp:ListItem>Lunes</asp:ListItem>
            <asp:ListItem>Martes</asp:ListItem>
            <asp:ListItem>Miércoles</asp:ListItem>
            <asp:ListItem>Jueves</asp:ListItem>
            <asp:ListItem>Viernes</asp:ListItem>
            <asp:ListItem>Sábado</asp:ListItem>
        </asp:CheckBoxList></p>
    <p>Hora inicial<br /><asp:DropDownList ID="DropDownListHoraInicial" runat="server" />
        <asp:CompareValidator ID="CompareValidatorHoraInicial" runat="server" ControlToValidate="DropDownListHoraInicial" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" />
        : <asp:DropDownList ID="DropDownListMinutoInicial" runat="server" />
        <asp:CompareValidator ID="CompareValidatorMinutoInicial" runat="server" ControlToValidate="DropDownListMinutoInicial" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Hora final<br /><asp:DropDownList ID="DropDownListHoraFinal" runat="server" />
        <asp:CompareValidator ID="CompareValidatorHoraFinal" runat="server" ControlToValidate="DropDownListHoraFinal" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" />
        : <asp:DropDownList ID="DropDownListMinutoFinal" runat="server" />
        <asp:CompareValidator ID="CompareValidatorMinutoFinal" runat="server" ControlToValidate="DropDownListMinutoFinal" Operator="NotEqual" ValueToCompare="-1" ErrorMessage="Seleccione un valor" Display="Dynamic" /></p>
    <p>Precio<br /><asp:TextBox ID="TextBoxPrecio" runat="server" MaxLength="18" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidatorPrecio" runat="server" ControlToValidate="TextBoxPrecio" ErrorMessage="Campo requerido" Display="Dynamic" />
        <asp:RangeValidator ID="RangeValidatorValorPrecio" runat="server" ControlToValidate="TextBoxPrecio" Type="Double" MinimumValue="0" MaximumValue="999999999" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
    <p><asp:LinkButton ID="LinkButtonCancelar" runat="server" CssClass="btn btn-danger" CausesValidation="false" OnClick="LinkButtonCancelar_Click">Volver</asp:LinkButton>
        <asp:LinkButton ID="LinkButtonAdicionarHoraFeliz" runat="server" CssClass="btn btn-info" OnClick="LinkButtonAdicionarHoraFeliz_Click">Adicionar</asp:LinkButton></p>
    <asp:Label ID="LabelMensajeHoraFeliz" runat="server" />
    <asp:GridView ID="GridViewHorasFeliz" runat="server" AutoGenerateColumns="false" DataKeyNames="idHoraFeliz" EmptyDataText="No hay horas felices." OnRowCommand="GridViewHorasFeliz_RowCommand" OnRowDataBound="GridViewHorasFeliz_RowDataBound">
        <Columns>
            <asp:BoundField DataField="domingo" HeaderText="Dom" />
            <asp:BoundField DataField="lunes" HeaderText="Lun" />
            <asp:BoundField DataField="martes" HeaderText="Mar" />
            <asp:BoundField DataField="miercoles" HeaderText="Mié" />
            <asp:BoundField DataField="jueves" HeaderText="Jue" />
            <asp:BoundField DataField="viernes" HeaderText="Vie" />
            <asp:BoundField DataField="sabado" HeaderText="Sáb" />
            <asp:BoundField DataField="horaInicial" HeaderText="Hora inicial" />
            <asp:BoundField DataField="horaFinal" HeaderText="Hora final" />
            <asp:BoundField DataField="precio" HeaderText="Precio" DataFormatString="{0:0.##}" />
            <asp:ButtonField CommandName="Eliminar" Text="Eliminar" CausesValidation="false" />
        </Columns>
    </asp:GridView>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
