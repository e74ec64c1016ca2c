<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Prueba.aspx.cs" Inherits="IOTWebApp.Prueba" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Prueba</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>Prueba</p>
        <p><a href="InicioSoporte.aspx">Soporte</a></p>
    </form>
</body>
</html>
