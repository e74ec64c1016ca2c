/*
 * Drives the served app through the WebClient helper and checks sign-in, sign-out, the remember-me
 * box and page favorites by the resulting URL path, label texts and raw HTML. Each test uses its
 * own client and signs in first, so later requests run on the cookies that client holds.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace IOT.Tests
{
    /// <summary>
    /// W01 against the served app (seed user admin/admin, station 1 "EDS Principal").
    /// </summary>
    public class WebTests
    {
        [Fact]
        public void IngresoEstacionYSalida()
        {
            using (WebClient c = new WebClient())
            {
                // A wrong password must leave the client on the sign-in page and show the error
                // label.
                c.Ingresar("admin", "mala");
                Assert.EndsWith("/Default.aspx", c.Url.AbsolutePath);
                Assert.Equal("Usuario y/ o contraseña incorrectos.", c.Texto("LabelMensaje"));

                c.Ingresar("admin", "admin");
                Assert.EndsWith("/Home.aspx", c.Url.AbsolutePath);
                // The seed user's station drop-down must come back with station 1 preselected.
                Assert.Matches("<option selected=\"selected\" value=\"1\">EDS Principal</option>", c.Html);
                Assert.Equal("Administrador EDS", c.Texto("LabelUsuario"));

                // Signing out redirects to the sign-in page, which shows the user name box again.
                c.Get("LogOut.aspx");
                Assert.EndsWith("/Default.aspx", c.Url.AbsolutePath);
                Assert.Contains("name=\"TextBoxUsuario\"", c.Html);

                // A session that expired while the sign-in cookie lives leads back to the sign-in page.
                c.Ingresar("admin", "admin");
                // Only the session cookie is marked expired, and an expired cookie is no longer
                // sent from the container. The sign-in cookie stays, so the next request has a
                // sign-in but no session.
                foreach (Cookie galleta in c.Cookies.GetCookies(new Uri(WebClient.BaseUrl)))
                    if (galleta.Name == "ASP.NET_SessionId")
                        galleta.Expired = true;
                c.Get("ActualizarTanque.aspx");
                Assert.EndsWith("/Default.aspx", c.Url.AbsolutePath);
            }
        }

        [Fact]
        public void RecordarmeLlenaElIngreso()
        {
            using (WebClient c = new WebClient())
            {
                // Signing out right after a remember-me sign-in shows what the sign-in page
                // stored: the user name is filled in, the password is not, and the box is checked.
                c.Ingresar("admin", "admin", recordarme: true);
                c.Get("LogOut.aspx");
                Assert.Matches("<input type=\"text\" value=\"admin\"[^>]*name=\"TextBoxUsuario\"", c.Html);
                Assert.DoesNotMatch("name=\"TextBoxContrasena\"[^>]*value=\"admin\"", c.Html);
                Assert.Matches("id=\"CheckBoxRecordarme\"[^>]*checked=\"checked\"", c.Html);

                c.Ingresar("admin", "admin", recordarme: false);
                c.Get("LogOut.aspx");
                // A later sign-in without remember-me must clear both, so no element on the page
                // may carry value="admin" or a checked state.
                Assert.DoesNotMatch("value=\"admin\"", c.Html);
                Assert.DoesNotMatch("checked=\"checked\"", c.Html);
            }
        }

        [Fact]
        public void FavoritoSeAgregaYSeQuita()
        {
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                // The favorite persists between runs. If the page is already a favorite, one
                // postback removes it, so the next click always starts from the add state.
                if (c.Texto("LinkButtonFavoritos").Contains("Quitar"))
                    c.PostBack("ctl00$LinkButtonFavoritos");

                c.PostBack("ctl00$LinkButtonFavoritos");
                Assert.Equal("Se agregó correctamente esta página como favorita", c.Texto("ctl00_LabelMensaje"));
                Assert.Equal("Quitar página de favoritos", c.Texto("LinkButtonFavoritos"));
                // PageMethod returns the raw JSON text of the page method, so the check looks for
                // the URL field inside the serialized list.
                Assert.Contains("\"UrlPagina\":\"/Home.aspx\"", c.PageMethod("Home.aspx", "GetListaFavoritos", "{}"));

                // Page methods wrap their result in a "d" property. Removing through the page
                // method must also flip the link text once the page is reloaded.
                Assert.Equal("{\"d\":\"EXITO\"}", c.PageMethod("Home.aspx", "DesactivarFavorito", "{\"pUrlPagina\":\"/Home.aspx\"}"));
                Assert.DoesNotContain("/Home.aspx", c.PageMethod("Home.aspx", "GetListaFavoritos", "{}"));
                c.Get("Home.aspx");
                Assert.Equal("Agregar página a favoritos", c.Texto("LinkButtonFavoritos"));
            }
        }
    }
}
