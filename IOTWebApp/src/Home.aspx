<%@ Page Title="Inicio" Language="C#" MasterPageFile="~/Principal.master" AutoEventWireup="true" CodeBehind="Home.aspx.cs" Inherits="IOTWebApp.Home" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <style>
        .favoritos { list-style: none; padding: 0; max-width: 520px; }
        .favoritos li { display: flex; justify-content: space-between; align-items: center; background: #fff; border: 1px solid #d5dbe3; border-radius: 4px; padding: 6px 10px; margin-bottom: 6px; }
        .favoritos a { color: #1f4e79; }
        .favoritos button { background: #c0392b; color: #fff; border: 0; border-radius: 4px; padding: 3px 8px; cursor: pointer; }
    </style>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Label ID="LabelMensaje" runat="server" Visible="false"></asp:Label>
    <h2>Bienvenido</h2>
    <h3>Mis páginas favoritas</h3>
    <ul id="listaFavoritos" class="favoritos"></ul>
    <p id="sinFavoritos" style="display:none">No tiene páginas favoritas. Use "Agregar página a favoritos" en cualquier página del menú.</p>
    <script type="text/javascript">
        // Page methods of Home.aspx (GetListaFavoritos, DesactivarFavorito) called as JSON; the answer is {"d": result}.
        function llamarMetodoHome(metodo, datos, alTerminar) {
            var xhr = new XMLHttpRequest();
            xhr.open("POST", "Home.aspx/" + metodo, true);
            xhr.setRequestHeader("Content-Type", "application/json; charset=utf-8");
            xhr.onreadystatechange = function () {
                if (xhr.readyState === 4 && xhr.status === 200) {
                    alTerminar(JSON.parse(xhr.responseText).d);
                }
            };
            xhr.send(JSON.stringify(datos));
        }
        function cargarFavoritos() {
            llamarMetodoHome("GetListaFavoritos", {}, function (favoritos) {
                var lista = document.getElementById("listaFavoritos");
                lista.innerHTML = "";
                document.getElementById("sinFavoritos").style.display = favoritos.length ? "none" : "";
                for (var i = 0; i < favoritos.length; i++) {
                    var item = document.createElement("li");
                    var enlace = document.createElement("a");
                    enlace.href = favoritos[i].UrlPagina.replace(/^\//, "");
                    enlace.textContent = favoritos[i].NombrePagina;
                    var quitar = document.createElement("button");
                    quitar.type = "button";
                    quitar.textContent = "Quitar";
                    quitar.setAttribute("data-url", favoritos[i].UrlPagina);
                    quitar.onclick = function () {
                        llamarMetodoHome("DesactivarFavorito", { pUrlPagina: this.getAttribute("data-url") }, function (resultado) {
                            if (resultado.indexOf("EXITO") < 0) { alert(resultado); }
                            cargarFavoritos();
                        });
                    };
                    item.appendChild(enlace);
                    item.appendChild(quitar);
                    lista.appendChild(item);
                }
            });
        }
        cargarFavoritos();
    </script>
</asp:Content>
