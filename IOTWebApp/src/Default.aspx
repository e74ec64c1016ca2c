<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="IOTWebApp.Default" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <meta name="viewport" content="width=device-width, initial-scale=1" />
    <title>EDS - Ingreso</title>
    <style>
        body { font-family: Arial, Helvetica, sans-serif; background: #eef1f5; margin: 0; }
        .login { max-width: 340px; margin: 8% auto; background: #fff; padding: 24px 28px; border-radius: 6px; box-shadow: 0 2px 8px rgba(0,0,0,.15); }
        .login h1 { font-size: 1.4em; margin: 0 0 4px 0; color: #1f4e79; }
        .fecha { color: #777; font-size: .85em; }
        .campo { margin-top: 14px; }
        .campo label { display: block; font-size: .9em; margin-bottom: 4px; }
        .campo input[type=text], .campo input[type=password] { width: 100%; box-sizing: border-box; padding: 7px; border: 1px solid #bbb; border-radius: 4px; }
        .validador { color: #c00; font-size: .85em; }
        .btn { display: inline-block; margin-top: 16px; padding: 8px 18px; background: #1f4e79; color: #fff; text-decoration: none; border-radius: 4px; }
        .alert { display: block; margin-top: 14px; padding: 8px; border-radius: 4px; }
        .alert-danger { background: #f8d7da; color: #842029; }
    </style>
</head>
<body>
    <form id="formLogin" runat="server">
        <div class="login">
            <h1>Estaciones EDS</h1>
            <asp:Label ID="LabelFecha" runat="server" CssClass="fecha"></asp:Label>
            <div class="campo">
                <label for="TextBoxUsuario">Usuario</label>
                <asp:TextBox ID="TextBoxUsuario" runat="server" MaxLength="50"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidatorUsuario" runat="server" ControlToValidate="TextBoxUsuario"
                    ErrorMessage="Ingrese el usuario" CssClass="validador" Display="Dynamic"></asp:RequiredFieldValidator>
            </div>
            <div class="campo">
                <label for="TextBoxContrasena">Contraseña</label>
                <asp:TextBox ID="TextBoxContrasena" runat="server" TextMode="Password" MaxLength="100"></asp:TextBox>
                <asp:RequiredFieldValidator ID="RequiredFieldValidatorContraseña" runat="server" ControlToValidate="TextBoxContrasena"
                    ErrorMessage="Ingrese la contraseña" CssClass="validador" Display="Dynamic"></asp:RequiredFieldValidator>
            </div>
            <div class="campo">
                <asp:CheckBox ID="CheckBoxRecordarme" runat="server" Text="Recordarme" />
            </div>
            <asp:LinkButton ID="LinkButtonIngresar" runat="server" CssClass="btn" OnClick="LinkButtonIngresar_Click">Ingresar</asp:LinkButton>
            <asp:Label ID="LabelMensaje" runat="server" CssClass="alert alert-danger" Visible="false"></asp:Label>
            <p><a href="IngresoIslero.aspx">Ingreso de isleros</a></p>
        </div>
    </form>
</body>
</html>
