<%@ Page Title="Subir vehículos por cuenta" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" EnableEventValidation="false" CodeBehind="SubirVehiculosPorCuenta.aspx.cs" Inherits="IOTWebApp.SubirVehiculosPorCuenta" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Subir vehículos por cuenta</h2>
    <ajaxToolkit:TabContainer ID="TabContainer1" runat="server" ActiveTabIndex="0">
        <ajaxToolkit:TabPanel ID="TabPanelCuenta" runat="server" HeaderText="Cuenta">
            <ContentTemplate>
                <p>Cliente <asp:DropDownList ID="DropDownListClienteEDS" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListClienteEDS_SelectedIndexChanged" />
                    Cuenta <asp:DropDownList ID="DropDownListCuentaClienteEDS" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListCuentaClienteEDS_SelectedIndexChanged" /></p>
                <p><asp:LinkButton ID="LinkButtonExportarExcel" runat="server" CssClass="btn btn-info" Visible="false" OnClick="LinkButtonExportarExcel_Click">Exportar vehículos a Excel</asp:LinkButton></p>
                <p>Archivo (.xls o .xlsx; columnas como las de la exportación) <asp:FileUpload ID="FileUpload1" runat="server" />
                    <asp:LinkButton ID="LinkButtonImportarExcel" runat="server" CssClass="btn btn-info" OnClick="LinkButtonImportarExcel_Click">Subir vehículos</asp:LinkButton></p>
            </ContentTemplate>
        </ajaxToolkit:TabPanel>
    </ajaxToolkit:TabContainer>
    <asp:Label ID="LabelMensaje" runat="server" />
</asp:Content>
