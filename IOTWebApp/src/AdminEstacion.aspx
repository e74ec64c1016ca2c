<%@ Page Title="Administrar estación" Language="C#" MasterPageFile="~/Administra.Master" AutoEventWireup="true" CodeBehind="AdminEstacion.aspx.cs" Inherits="IOTWebApp.AdminEstacion" %>

<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Administrar estación</h2>
    <p>Id <asp:TextBox ID="TextBoxIdEstacion" runat="server" ReadOnly="true" />
        Nombre <asp:TextBox ID="TextBoxNombreEstacion" runat="server" ReadOnly="true" />
        Bandera <asp:TextBox ID="TextBoxBandera" runat="server" ReadOnly="true" />
        Código estación bandera <asp:TextBox ID="TextBoxCodigoEstacionBandera" runat="server" ReadOnly="true" /></p>
    <ajaxToolkit:Accordion ID="AccordionEstacion" runat="server">
        <Panes>
            <ajaxToolkit:AccordionPane ID="AccordionPaneIslas" runat="server">
                <Header><h3>Islas</h3></Header>
                <Content>
                    <p>No. isla<br /><asp:TextBox ID="TextBoxNumeroIslaLocal" runat="server" MaxLength="18" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNumeroIslaLocal" runat="server" ControlToValidate="TextBoxNumeroIslaLocal" ValidationGroup="Islas" ErrorMessage="Campo requerido" Display="Dynamic" />
                        <asp:CompareValidator ID="CompareValidatorNumeroIslaLocal" runat="server" ControlToValidate="TextBoxNumeroIslaLocal" ValidationGroup="Islas" Operator="DataTypeCheck" Type="Integer" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
                    <p><asp:CheckBox ID="CheckBoxIslaActiva" runat="server" Text="Activa" Checked="true" /></p>
                    <p><asp:Button ID="ButtonAgregarIsla" runat="server" Text="Agregar" ValidationGroup="Islas" OnClick="ButtonAgregarIsla_Click" /></p>
                    <asp:GridView ID="GridViewIslas" runat="server" AutoGenerateColumns="false" DataKeyNames="idIsla,activo" OnRowCommand="GridViewIslas_RowCommand" EmptyDataText="No hay registros.">
                        <Columns>
                            <asp:BoundField DataField="numeroLocal" HeaderText="No. isla" />
                            <asp:BoundField DataField="activo" HeaderText="Activa" />
                            <asp:ButtonField CommandName="Editar" Text="Activar/Desactivar" />
                        </Columns>
                    </asp:GridView>
                </Content>
            </ajaxToolkit:AccordionPane>
            <ajaxToolkit:AccordionPane ID="AccordionPaneDispensadores" runat="server">
                <Header><h3>Dispensadores</h3></Header>
                <Content>
                    <p>Id dispensador (serial)<br /><asp:TextBox ID="TextBoxIdDispensador" runat="server" MaxLength="50" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidatorIdDispensador" runat="server" ControlToValidate="TextBoxIdDispensador" ValidationGroup="Dispensadores" ErrorMessage="Campo requerido" Display="Dynamic" /></p>
                    <p>Isla<br /><asp:DropDownList ID="DropDownListIslas" runat="server" /></p>
                    <p>No. dispensador<br /><asp:TextBox ID="TextBoxNumeroDispensador" runat="server" MaxLength="18" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNumeroDispensador" runat="server" ControlToValidate="TextBoxNumeroDispensador" ValidationGroup="Dispensadores" ErrorMessage="Campo requerido" Display="Dynamic" />
                        <asp:CompareValidator ID="CompareValidatorNumeroDispensador" runat="server" ControlToValidate="TextBoxNumeroDispensador" ValidationGroup="Dispensadores" Operator="DataTypeCheck" Type="Integer" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
                    <p><asp:CheckBox ID="CheckBoxDispensadorActivo" runat="server" Text="Activo" Checked="true" /></p>
                    <p><asp:Button ID="ButtonAgregarDispensador" runat="server" Text="Agregar" ValidationGroup="Dispensadores" OnClick="ButtonAgregarDispensador_Click" /></p>
                    <asp:GridView ID="GridViewDispensadores" runat="server" AutoGenerateColumns="false" DataKeyNames="idDispensador,activo" OnRowCommand="GridViewDispensadores_RowCommand" EmptyDataText="No hay registros.">
                        <Columns>
                            <asp:BoundField DataField="idDispensador" HeaderText="Id dispensador" />
                            <asp:BoundField DataField="numeroDispensadorLocal" HeaderText="No. dispensador" />
                            <asp:BoundField DataField="numeroIslaLocal" HeaderText="No. isla" />
                            <asp:BoundField DataField="activo" HeaderText="Activo" />
                            <asp:ButtonField CommandName="Editar" Text="Activar/Desactivar" />
                            <asp:ButtonField CommandName="Configuracion" Text="Solicitar configuración" />
                        </Columns>
                    </asp:GridView>
                </Content>
            </ajaxToolkit:AccordionPane>
            <ajaxToolkit:AccordionPane ID="AccordionPanePosiciones" runat="server">
                <Header><h3>Posiciones</h3></Header>
                <Content>
                    <p>Dispensador<br /><asp:DropDownList ID="DropDownListDispensador" runat="server" /></p>
                    <p>No. posición<br /><asp:TextBox ID="TextBoxPosicion" runat="server" MaxLength="18" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidatorPosicion" runat="server" ControlToValidate="TextBoxPosicion" ValidationGroup="Posiciones" ErrorMessage="Campo requerido" Display="Dynamic" />
                        <asp:CompareValidator ID="CompareValidatorPosicion" runat="server" ControlToValidate="TextBoxPosicion" ValidationGroup="Posiciones" Operator="DataTypeCheck" Type="Integer" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
                    <p>No. grados<br /><asp:TextBox ID="TextBoxGrados" runat="server" MaxLength="18" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidatorGrados" runat="server" ControlToValidate="TextBoxGrados" ValidationGroup="Posiciones" ErrorMessage="Campo requerido" Display="Dynamic" />
                        <asp:CompareValidator ID="CompareValidatorGrados" runat="server" ControlToValidate="TextBoxGrados" ValidationGroup="Posiciones" Operator="DataTypeCheck" Type="Integer" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
                    <p><asp:CheckBox ID="CheckBoxPosicionActiva" runat="server" Text="Activa" Checked="true" /></p>
                    <p><asp:Button ID="ButtonAgregarPosicion" runat="server" Text="Agregar" ValidationGroup="Posiciones" OnClick="ButtonAgregarPosicion_Click" /></p>
                    <asp:GridView ID="GridViewPosicion" runat="server" AutoGenerateColumns="false" DataKeyNames="idPosicion,activo" OnRowCommand="GridViewPosicion_RowCommand" EmptyDataText="No hay registros.">
                        <Columns>
                            <asp:BoundField DataField="numeroPosicionLocal" HeaderText="No. posición" />
                            <asp:BoundField DataField="numeroDispensadorLocal" HeaderText="No. dispensador" />
                            <asp:BoundField DataField="numeroGrados" HeaderText="Grados" />
                            <asp:BoundField DataField="activo" HeaderText="Activa" />
                            <asp:ButtonField CommandName="Editar" Text="Activar/Desactivar" />
                        </Columns>
                    </asp:GridView>
                </Content>
            </ajaxToolkit:AccordionPane>
            <ajaxToolkit:AccordionPane ID="AccordionPaneTanques" runat="server">
                <Header><h3>Tanques</h3></Header>
                <Content>
                    <p>No. tanque<br /><asp:TextBox ID="TextBoxNumeroTanque" runat="server" MaxLength="18" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNumeroTanque" runat="server" ControlToValidate="TextBoxNumeroTanque" ValidationGroup="Tanques" ErrorMessage="Campo requerido" Display="Dynamic" />
                        <asp:CompareValidator ID="CompareValidatorNumeroTanque" runat="server" ControlToValidate="TextBoxNumeroTanque" ValidationGroup="Tanques" Operator="DataTypeCheck" Type="Integer" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
                    <p>Volumen<br /><asp:TextBox ID="TextBoxVolumenTanque" runat="server" MaxLength="18" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidatorVolumenTanque" runat="server" ControlToValidate="TextBoxVolumenTanque" ValidationGroup="Tanques" ErrorMessage="Campo requerido" Display="Dynamic" />
                        <asp:CompareValidator ID="CompareValidatorVolumenTanque" runat="server" ControlToValidate="TextBoxVolumenTanque" ValidationGroup="Tanques" Operator="DataTypeCheck" Type="Double" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
                    <p>Altura<br /><asp:TextBox ID="TextBoxAlturaTanque" runat="server" MaxLength="18" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidatorAlturaTanque" runat="server" ControlToValidate="TextBoxAlturaTanque" ValidationGroup="Tanques" ErrorMessage="Campo requerido" Display="Dynamic" />
                        <asp:CompareValidator ID="CompareValidatorAlturaTanque" runat="server" ControlToValidate="TextBoxAlturaTanque" ValidationGroup="Tanques" Operator="DataTypeCheck" Type="Double" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
                    <p>Producto<br /><asp:DropDownList ID="DropDownListProductoTanque" runat="server" /></p>
                    <p><asp:CheckBox ID="CheckBoxTanqueActivo" runat="server" Text="Activo" Checked="true" /></p>
                    <p><asp:Button ID="ButtonAgregarTanque" runat="server" Text="Agregar" ValidationGroup="Tanques" OnClick="ButtonAgregarTanque_Click" /></p>
                    <asp:GridView ID="GridViewTanques" runat="server" AutoGenerateColumns="false" DataKeyNames="idTanque,activo" OnRowCommand="GridViewTanques_RowCommand" EmptyDataText="No hay registros.">
                        <Columns>
                            <asp:BoundField DataField="numeroYNombreProducto" HeaderText="Tanque" />
                            <asp:BoundField DataField="volumenTanque" HeaderText="Volumen" />
                            <asp:BoundField DataField="alturaTanque" HeaderText="Altura" />
                            <asp:BoundField DataField="activo" HeaderText="Activo" />
                            <asp:ButtonField CommandName="Editar" Text="Activar/Desactivar" />
                        </Columns>
                    </asp:GridView>
                </Content>
            </ajaxToolkit:AccordionPane>
            <ajaxToolkit:AccordionPane ID="AccordionPaneProductos" runat="server">
                <Header><h3>Precios</h3></Header>
                <Content>
                    <p>Familia de producto<br /><asp:DropDownList ID="DropDownListFamiliaProducto" runat="server" /></p>
                    <p>Nivel de precio<br /><asp:DropDownList ID="DropDownListNivelPrecio" runat="server" /></p>
                    <p>Precio<br /><asp:TextBox ID="TextBoxPrecioProducto" runat="server" MaxLength="18" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidatorPrecioProducto" runat="server" ControlToValidate="TextBoxPrecioProducto" ValidationGroup="Precios" ErrorMessage="Campo requerido" Display="Dynamic" />
                        <asp:CompareValidator ID="CompareValidatorPrecioProducto" runat="server" ControlToValidate="TextBoxPrecioProducto" ValidationGroup="Precios" Operator="DataTypeCheck" Type="Double" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
                    <p><asp:Button ID="ButtonAgregarPrecioProducto" runat="server" Text="Agregar" ValidationGroup="Precios" OnClick="ButtonAgregarPrecioProducto_Click" /></p>
                    <asp:GridView ID="GridViewPreciosProductos" runat="server" AutoGenerateColumns="false" EmptyDataText="No hay registros.">
                        <Columns>
                            <asp:BoundField DataField="familiaProducto" HeaderText="Familia" />
                            <asp:BoundField DataField="nivelPrecio" HeaderText="Nivel" />
                            <asp:BoundField DataField="precio" HeaderText="Precio" />
                        </Columns>
                    </asp:GridView>
                </Content>
            </ajaxToolkit:AccordionPane>
            <ajaxToolkit:AccordionPane ID="AccordionPaneGrado" runat="server">
                <Header><h3>Grados</h3></Header>
                <Content>
                    <p>Dispensador<br /><asp:DropDownList ID="DropDownListDispensadorGrado" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListDispensadorGrado_SelectedIndexChanged" /></p>
                    <p>Posición<br /><asp:DropDownList ID="DropDownListPosicionGrado" runat="server" /></p>
                    <p>No. grado<br /><asp:TextBox ID="TextBoxNumeroGrado" runat="server" MaxLength="18" />
                        <asp:RequiredFieldValidator ID="RequiredFieldValidatorNumeroGrado" runat="server" ControlToValidate="TextBoxNumeroGrado" ValidationGroup="Grados" ErrorMessage="Campo requerido" Display="Dynamic" />
                        <asp:CompareValidator ID="CompareValidatorNumeroGrado" runat="server" ControlToValidate="TextBoxNumeroGrado" ValidationGroup="Grados" Operator="DataTypeCheck" Type="Integer" ErrorMessage="Valor no válido" Display="Dynamic" /></p>
                    <p>Tanque<br /><asp:DropDownList ID="DropDownListTanqueGrado" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownListTanqueGrado_SelectedIndexChanged" /></p>
                    <p>Nivel de precio<br /><asp:DropDownList ID="DropDownListNivelPrecioGrado" runat="server" /></p>
                    <p><asp:Button ID="ButtonAgregarGrado" runat="server" Text="Agregar" ValidationGroup="Grados" OnClick="ButtonAgregarGrado_Click" /></p>
                    <asp:GridView ID="GridViewGrados" runat="server" AutoGenerateColumns="false" EmptyDataText="No hay registros.">
                        <Columns>
                            <asp:BoundField DataField="numeroPosicionLocal" HeaderText="No. posición" />
                            <asp:BoundField DataField="numeroGradoLocal" HeaderText="No. grado" />
                            <asp:BoundField DataField="familiaProducto" HeaderText="Producto" />
                            <asp:BoundField DataField="nivelPrecio" HeaderText="Nivel" />
                            <asp:BoundField DataField="precio" HeaderText="Precio" />
                            <asp:BoundField DataField="activo" HeaderText="Activo" />
                        </Columns>
                    </asp:GridView>
                </Content>
            </ajaxToolkit:AccordionPane>
        </Panes>
    </ajaxToolkit:Accordion>
</asp:Content>
