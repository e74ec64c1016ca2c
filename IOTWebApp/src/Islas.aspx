<%@ Page Title="Islas" Language="C#" MasterPageFile="~/Interna.Master" AutoEventWireup="true" CodeBehind="Islas.aspx.cs" Inherits="IOTWebApp.Islas" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Islas sin turno</h2>
    <asp:RadioButtonList ID="RadioButtonListIslas" runat="server" RepeatDirection="Horizontal" DataTextFormatString="Isla {0}" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidatorIslas" runat="server" ControlToValidate="RadioButtonListIslas" ErrorMessage="Seleccione una isla" Display="Dynamic" />
    <p><asp:Button ID="ButtonAbrirTurno" runat="server" Text="Abrir turno" OnClick="ButtonAbrirTurno_Click" /></p>
    <h2>Turnos abiertos</h2>
    <asp:GridView ID="GridViewTurnosAbiertos" runat="server" AutoGenerateColumns="false" DataKeyNames="idTurno" OnRowCommand="GridViewTurnosAbiertos_RowCommand" EmptyDataText="No tiene turnos abiertos.">
        <Columns>
            <asp:BoundField DataField="idTurnoLocal" HeaderText="Turno" />
            <asp:BoundField DataField="numeroIslaLocal" HeaderText="Isla" />
            <asp:BoundField DataField="fechaApertura" HeaderText="Apertura" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            <asp:ButtonField CommandName="CerrarTurno" Text="Cerrar turno" />
        </Columns>
    </asp:GridView>
    <p><a href="MenuTurno.aspx">Vender en el turno</a></p>
</asp:Content>
