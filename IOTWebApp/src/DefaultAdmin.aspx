<%@ Page Title="Administración" Language="C#" MasterPageFile="~/Administra.Master" AutoEventWireup="true" CodeBehind="DefaultAdmin.aspx.cs" Inherits="IOTWebApp.DefaultAdmin" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Menu ID="MenuAdmin" runat="server" Orientation="Vertical" StaticDisplayLevels="1">
        <Items>
            <asp:MenuItem Text="Administrar estación" NavigateUrl="~/AdminEstacion.aspx" />
            <asp:MenuItem Text="Islas" NavigateUrl="~/Islas.aspx" />
            <asp:MenuItem Text="Salir" NavigateUrl="~/LogOut.aspx" />
        </Items>
    </asp:Menu>
</asp:Content>
