<%@ Page Title="Vehículos" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="Vehiculos.aspx.cs" Inherits="IOTWebApp.Vehiculos" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Vehículos</h2>
    <p><asp:LinkButton ID="LinkButtonAdicionar" runat="server" CssClass="btn btn-info" CausesValidation="false" OnClick="LinkButtonAdicionar_Click">Adicionar</asp:LinkButton></p>
    <ajaxToolkit:TabContainer ID="TabContainer1" runat="server" ActiveTabIndex="0">
        <ajaxToolkit:TabPanel ID="TabPanelCuenta" runat="server" HeaderText="Por cuenta">
            <ContentTemplate>
                <p>Cliente <asp:DropDownList ID="DropDownListClienteEDS" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListClienteEDS_SelectedIndexChanged" />
                    Cuenta <asp:DropDownList ID="DropDownListCuentaClienteEDS" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListCuentaClienteEDS_SelectedIndexChanged" /></p>
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="TabPanelPlaca" runat="server" HeaderText="Por placa">
            <ContentTemplate>
                <p>Placa <asp:TextBox ID="TextBoxPlaca" runat="server" MaxLength="20" />
                    <asp:RequiredFieldValidator ID="RequiredFieldValidatorPlaca" runat="server" ControlToValidate="TextBoxPlaca" ValidationGroup="Placa" ErrorMessage="Campo requerido" Display="Dynamic" />
                    <asp:LinkButton ID="LinkButtonConsultar" runat="server" CssClass="btn btn-info" ValidationGroup="Placa" OnClick="LinkButtonConsultar_Click">Consultar</asp:LinkButton></p>
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
    </ajaxToolkit:TabContainer>
    <asp:GridView ID="GridViewVehiculos" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" EmptyDataText="No hay registros." OnPageIndexChanging="GridViewVehiculos_PageIndexChanging" OnRowCommand="GridViewVehiculos_RowCommand" OnRowDataBound="GridViewVehiculos_RowDataBound">
        <Columns>
            <asp:BoundField DataField="Placa" HeaderText="Placa" />
            <asp:BoundField DataField="IdTipoVehiculo" HeaderText="Tipo" />
            <asp:BoundField DataField="IdCuentaCliente" HeaderText="Cuenta" />
            <asp:BoundField DataField="Activo" HeaderText="Activo" />
            <asp:ButtonField CommandName="Select" Text="Editar" CausesValidation="false" />
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" CausesValidation="false" Visible="false" OnClick="LinkButtonExportarExcel_Click">Exportar a Excel</asp:LinkButton></p>
</asp:Content>
