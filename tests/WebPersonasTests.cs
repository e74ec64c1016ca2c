/*
 * End-to-end tests of user administration in the served web app. They drive WebClient sessions
 * that log in, load pages and post back form fields, and also call the business and data layers
 * directly. The private helpers build control names from the placeholder prefix, find a grid row
 * by an exact cell text across pages, post that row's Select link, fill the user insert form, and
 * locate role-tree checkboxes by their label. Each test makes uniquely named records with Unico
 * and acts as administrator in one session. Where login is checked, it acts as the created user in
 * a second session, and several tests read results back through the business classes or raw SQL.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Entidades;
using IOTControl;
using IOTData;
using Xunit;

namespace IOT.Tests
{
    /// <summary>
    /// W11-W13 and W18 against the served app as the administrator (station 1): web users, station
    /// roles and their menu permissions, attendants, and the users of a fleet client. Every test makes
    /// its own users, roles, attendants and clients with unique names.
    /// </summary>
    public class WebPersonasTests
    {
        /// <summary>
        /// Prefix of the posted names of controls inside the content placeholder; every field name
        /// and postback target here is P plus the control name, e.g. P + "LinkButtonConfirmar".
        /// </summary>
        private const string P = "ctl00$ContentPlaceHolder1$";
        /// <summary>
        /// Start of the name attribute of the role tree's checkboxes as matched by Casilla; the
        /// rest of each name is digits and underscores.
        /// </summary>
        private const string Arbol = "ctl00_ContentPlaceHolder1_TreeViewRoles_cs_";

        /// <summary>
        /// Appends the first 8 hex digits of a new GUID, so Unico("u") gives a 9-character name and
        /// reruns against the same database do not repeat names.
        /// </summary>
        private static string Unico(string prefijo)
        {
            return prefijo + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>Cells of the grid row showing texto, paging through the grid until it is found.</summary>
        private static string Fila(WebClient c, string grid, string texto)
        {
            // Starts at 2 because the grid is expected on its first page when called. Each pass
            // looks for the row on the page shown; if it is absent, it requires a pager link to
            // page pagina and posts it. A text that is on no page therefore fails at
            // Assert.Contains once the pager runs out, instead of looping.
            for (int pagina = 2; ; pagina++)
            {
                // Matches one whole <tr> having a cell exactly equal to texto; the (?!</tr>) steps
                // keep the match inside a single row and Singleline lets it span line breaks. The
                // exact cell match means an id of 12 does not hit a row showing 123. Only bare
                // <tr> tags without attributes are matched.
                Match fila = Regex.Match(c.Html, "<tr>((?:(?!</tr>).)*?<td>" + Regex.Escape(texto) + "</td>(?:(?!</tr>).)*?)</tr>", RegexOptions.Singleline);
                if (fila.Success)
                    return fila.Groups[1].Value.Trim();
                Assert.Contains("Page$" + pagina, c.Html);
                c.PostBack(P + grid, "__EVENTARGUMENT", "Page$" + pagina);
            }
        }

        /// <summary>Posts the grid's "Select" of the row showing texto (its edit link).</summary>
        private static void Seleccionar(WebClient c, string grid, string texto)
        {
            // Takes the Select$N argument from the found row's edit link and posts it with the
            // grid as target, which in these tests lands on the grid's update page.
            c.PostBack(P + grid, "__EVENTARGUMENT", Regex.Match(Fila(c, grid, texto), "Select\\$\\d+").Value);
        }

        /// <summary>Fills InsertarUsuario (already open) and confirms; rol is ADMI, CLIC, PROP or a station role id.</summary>
        private static void AdicionarUsuario(WebClient c, string usuario, string rol)
        {
            // Posts every field with clave1 as password and confirmation; the tests later log in
            // with that password, and calling this twice with the same usuario is how duplicates
            // are checked.
            c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxNombre", "Nombre " + usuario, P + "TextBoxApellido", "Prueba",
                P + "TextBoxUsuario", usuario, P + "TextBoxClave", "clave1", P + "TextBoxConfirmacionClave", "clave1",
                P + "TextBoxEmail", usuario + "@correo.co", P + "TextBoxDireccion", "Calle 1", P + "TextBoxTelefono", "3001234567",
                P + "DropDownListRolUsuario", rol, P + "DropDownListActivo", "True");
        }

        /// <summary>The tree checkbox of the resource or sub-resource shown with that text.</summary>
        private static string Casilla(WebClient c, string texto)
        {
            // Returns the name of the checkbox whose following anchor shows exactly texto, or an
            // empty string when no tree node has that text.
            return Regex.Match(c.Html, "name=\"(" + Arbol + "[\\d_]+)\"[^>]*><a[^>]*>" + Regex.Escape(texto) + "<").Groups[1].Value;
        }

        /// <summary>
        /// Admin creates a PROP web user, sees a duplicate refused, renames it through the edit
        /// page, then logs in as that user in a fresh session.
        /// </summary>
        [Fact]
        public void UsuarioWeb_AdicionarListarActualizarEIngresar()
        {
            string usuario = Unico("u");
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                Assert.Contains("href=\"MenuUsuarios.aspx\"", c.Html);
                c.Get("MenuUsuarios.aspx");
                c.Get("Usuarios.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                // The Adicionar postback must end on the insert form, checked by the final URL
                // path.
                Assert.EndsWith("/InsertarUsuario.aspx", c.Url.AbsolutePath);
                AdicionarUsuario(c, usuario, "PROP");
                Assert.StartsWith("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                // The same user name a second time must be refused with the exact duplicate
                // message.
                AdicionarUsuario(c, usuario, "PROP");
                Assert.Equal("Usuario ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));

                c.Get("Usuarios.aspx");
                Seleccionar(c, "GridViewUsuarios", usuario);
                Assert.EndsWith("/ActualizarUsuario.aspx", c.Url.AbsolutePath);
                Assert.Contains("value=\"Nombre " + usuario + "\"", c.Html);
                // The edit form shows the stored name but must not echo the password into a value
                // attribute.
                Assert.DoesNotContain("value=\"clave1\"", c.Html);
                // Only the name is posted; the grid row then shows Renombrado in the cell right
                // after the user name.
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxNombre", "Renombrado");
                Assert.StartsWith("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                c.Get("Usuarios.aspx");
                Assert.Contains("<td>" + usuario + "</td><td>Renombrado</td>", Fila(c, "GridViewUsuarios", usuario));
            }
            // A separate client gives a new session, so this login is the new user's and not the
            // administrator's.
            using (WebClient c = new WebClient())
            {
                c.Ingresar(usuario, "clave1");
                Assert.EndsWith("/Home.aspx", c.Url.AbsolutePath);
                // LabelUsuario shows name and surname joined by a space: Renombrado plus Prueba.
                Assert.Equal("Renombrado Prueba", c.Texto("LabelUsuario"));
                // Station 1 is the selected option for this user, and the PROP role still gets the
                // users menu link.
                Assert.Contains("<option selected=\"selected\" value=\"1\">", c.Html);
                Assert.Contains("href=\"MenuUsuarios.aspx\"", c.Html);
            }
        }

        /// <summary>
        /// Builds a station role from the resource tree, checks its saved permissions and renaming,
        /// gives it to a new user and checks that the user's menus follow those permissions.
        /// </summary>
        [Fact]
        public void RolEstacion_PermisosDecidenElMenuDelUsuario()
        {
            string rol = Unico("Rol "), usuario = Unico("p");
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                c.Get("RolesEstacion.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                Assert.EndsWith("/InsertarRolEstacion.aspx", c.Url.AbsolutePath);
                // Checking a resource checks its sub-resources (the page posts back on each click).
                c.PostBack("", Casilla(c, "UsuariosEDS"), "on");
                // Roles Estación is one of the sub-resources checked by the UsuariosEDS postback.
                string roles = Casilla(c, "Roles Estación");
                Assert.Matches("name=\"" + roles + "\"[^>]*checked", c.Html);
                // Roles Estación is posted with null while the other boxes stay as rendered; the
                // edit page later expects that box unchecked and Usuarios Estación still checked.
                c.PostBack(P + "LinkButtonConfirmar", roles, null, P + "TextBoxNombreRol", rol, P + "DropDownListActivo", "True");
                // The new role id is read from the "registro: N" part of the success message; an
                // empty capture means the insert failed.
                string idRol = Regex.Match(c.Texto("LabelMensaje"), "registro: (\\d+)").Groups[1].Value;
                Assert.NotEqual("", idRol);
                c.Get("InsertarRolEstacion.aspx");
                // A second role with the same name is refused even without any permissions
                // checked.
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxNombreRol", rol, P + "DropDownListActivo", "True");
                Assert.Equal("Nombre Rol ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));

                c.Get("RolesEstacion.aspx");
                // The roles grid shows the id in its own cell, so the row is found by idRol.
                Seleccionar(c, "GridViewRolesUsuarios", idRol);
                Assert.EndsWith("/ActualizarRolEstacion.aspx", c.Url.AbsolutePath);
                Assert.Matches("name=\"" + Casilla(c, "Usuarios Estación") + "\"[^>]*checked", c.Html);
                Assert.DoesNotMatch("name=\"" + Casilla(c, "Roles Estación") + "\"[^>]*checked", c.Html);
                // Renames to rol plus " B" and checks VentasEDS in the same confirm.
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxNombreRol", rol + " B", Casilla(c, "VentasEDS"), "on");
                Assert.StartsWith("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                c.Get("RolesEstacion.aspx");
                Assert.Contains("<td>" + rol + " B</td>", Fila(c, "GridViewRolesUsuarios", idRol));

                c.Get("InsertarUsuario.aspx");
                // The user insert form offers the station role by its id and new name, so idRol is
                // a valid role value for AdicionarUsuario.
                Assert.Contains("<option value=\"" + idRol + "\">" + rol + " B</option>", c.Html);
                AdicionarUsuario(c, usuario, idRol);
                Assert.StartsWith("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
            }
            using (WebClient c = new WebClient())
            {
                // As the role's user, the master menu must show the users and fuel sales links
                // granted by the checked resources, and hide sellers and dashboard.
                c.Ingresar(usuario, "clave1");
                Assert.Contains("id=\"ctl00_HyperLinkUsuarios1\"", c.Html);
                Assert.Contains("id=\"ctl00_HyperLinkVentasCombustible1\"", c.Html);
                Assert.DoesNotContain("id=\"ctl00_HyperLinkVendedores1\"", c.Html);
                Assert.DoesNotContain("id=\"ctl00_HyperLinkDashboard1\"", c.Html);
                c.Get("MenuUsuarios.aspx");
                // Inside the users menu only the entries for checked sub-resources appear.
                Assert.Contains("id=\"ctl00_ContentPlaceHolder1_Usuarios\"", c.Html);
                Assert.DoesNotContain("id=\"ctl00_ContentPlaceHolder1_RolesEstacion\"", c.Html);
            }
        }

        /// <summary>
        /// Creates an attendant, has a repeated cedula refused, edits password, active and admin
        /// flags, then reads it back through IsleroBL.
        /// </summary>
        [Fact]
        public void Vendedor_AdicionarListarActualizar()
        {
            string cedula = Unico("9"), nombres = Unico("Aa");
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                c.Get("Vendedores.aspx");
                c.PostBack(P + "LinkButtonAdicionar");
                Assert.EndsWith("/InsertarVendedor.aspx", c.Url.AbsolutePath);
                // One field array posted twice makes the second confirm an exact duplicate.
                string[] campos = { P + "TextBoxCedula", cedula, P + "TextBoxNombres", nombres, P + "TextBoxApellidos", "Prueba",
                    P + "TextBoxClave", "1234", P + "TextBoxConfirmacionClave", "1234", P + "TextBoxDireccion", "Calle 2",
                    P + "TextBoxTelefono", "555", P + "DropDownListActivo", "True", P + "DropDownListEsAdmin", "False" };
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.StartsWith("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.Equal("Cedula ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));

                c.Get("Vendedores.aspx");
                Seleccionar(c, "GridViewIsleros", cedula);
                Assert.EndsWith("/ActualizarVendedor.aspx", c.Url.AbsolutePath);
                Assert.Contains("value=\"" + nombres + "\"", c.Html);
                // Only the password pair and the two flags are posted; names stay as rendered.
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxClave", "4321", P + "TextBoxConfirmacionClave", "4321",
                    P + "DropDownListActivo", "False", P + "DropDownListEsAdmin", "True");
                Assert.StartsWith("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                c.Get("Vendedores.aspx");
                // The fifth cell reads No because Activo was set to False.
                Assert.StartsWith("<td>" + cedula + "</td><td>" + nombres + "</td><td>Prueba</td><td>555</td><td>No</td>", Fila(c, "GridViewIsleros", cedula));
            }
            // Reads station 1's attendants through the business layer to check what the grid does
            // not show: the admin flag and the stored password, expected as typed.
            Islero islero = new IsleroBL().TraerIsleros(1).Single(i => i.cedula == cedula);
            Assert.True(islero.esAdmin);
            Assert.Equal("4321", islero.clave);
        }

        /// <summary>
        /// Enables the fleet module, creates a fleet client, then adds one of its users, has a
        /// duplicate refused, edits the user and exports the list.
        /// </summary>
        [Fact]
        public void UsuarioPropietarioFlota_AdicionarListarActualizar()
        {
            string cliente = Unico("Flota "), usuario = Unico("f");
            using (WebClient c = new WebClient())
            {
                c.Ingresar();
                // The fleet pages need the FLOTL module: enabled on the station modules page (already there is fine).
                c.HabilitarModulo("FLOTL");
                Assert.Contains("href=\"MenuClientes.aspx\"", c.Html);
                c.Get("InsertarClienteEDS.aspx");
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxNombre", cliente, P + "TextBoxNit", Unico("9"), P + "TextBoxDireccion", "Av 1",
                    P + "TextBoxTelefono", "1", P + "TextBoxContacto", "Ana", P + "TextBoxEmail", "f@flota.co", P + "DropDownListActivo", "True");
                // The client id comes from the success message; int.Parse throws if the insert
                // failed and no number is there.
                int idCliente = int.Parse(Regex.Match(c.Texto("LabelMensaje"), "registro: (\\d+)").Groups[1].Value);

                c.Get("MenuClientes.aspx");
                Assert.Contains("href=\"UsuariosPropietarioFlota.aspx\"", c.Html);
                c.Get("UsuariosPropietarioFlota.aspx");
                // The list page's client dropdown must offer the new client by id and name.
                Assert.Contains("<option value=\"" + idCliente + "\">" + cliente + "</option>", c.Html);
                c.PostBack(P + "LinkButtonAdicionar");
                Assert.EndsWith("/InsertarUsuarioPropietarioFlota.aspx", c.Url.AbsolutePath);
                string[] campos = { P + "DropDownListClienteEDS", idCliente.ToString(), P + "TextBoxNombre", "Pedro", P + "TextBoxApellido", "Ruiz",
                    P + "TextBoxUsuario", usuario, P + "TextBoxClave", "f1", P + "TextBoxConfirmacionClave", "f1", P + "TextBoxEmail", "p@flota.co",
                    P + "TextBoxDireccion", "Av 3", P + "TextBoxTelefono", "777", P + "DropDownListRolUsuario", "ADMF", P + "DropDownListActivo", "True" };
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.StartsWith("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                c.PostBack(P + "LinkButtonConfirmar", campos);
                Assert.Equal("Usuario ya existe. No se adiciono registro.", c.Texto("LabelMensaje"));

                c.Get("UsuariosPropietarioFlota.aspx");
                // Posting the client dropdown fills the grid with that client's users before the
                // row is searched.
                c.PostBack(P + "DropDownListClienteEDS", P + "DropDownListClienteEDS", idCliente.ToString());
                Seleccionar(c, "GridViewUsuariosPropietarioFlota", usuario);
                Assert.EndsWith("/ActualizarUsuarioPropietarioFlota.aspx", c.Url.AbsolutePath);
                // The edit page shows the client id in a label.
                Assert.Equal(idCliente.ToString(), c.Texto("LabelIdClienteEDS"));
                // Changes the name and moves the role from ADMF to CONF; the row then shows CONF
                // and active Si.
                c.PostBack(P + "LinkButtonConfirmar", P + "TextBoxNombre", "Pedro Pablo", P + "DropDownListRolUsuario", "CONF");
                Assert.StartsWith("Actividad ejecutada exitosamente.", c.Texto("LabelMensaje"));
                c.Get("UsuariosPropietarioFlota.aspx");
                c.PostBack(P + "DropDownListClienteEDS", P + "DropDownListClienteEDS", idCliente.ToString());
                Assert.StartsWith("<td>" + usuario + "</td><td>Pedro Pablo</td><td>Ruiz</td><td>p@flota.co</td><td>CONF</td><td>Si</td>",
                    Fila(c, "GridViewUsuariosPropietarioFlota", usuario));
                // The export response must hold the user's cell and no form, i.e. a bare table
                // rather than the page.
                c.PostBack(P + "LinkButtonExportarExcel");
                Assert.Contains("<td>" + usuario + "</td>", c.Html);
                Assert.DoesNotContain("<form", c.Html);
            }
        }

        /// <summary>
        /// Works directly on the business layer: a station role is listed only for its own station,
        /// and giving a user a station role id stores PERS plus that id.
        /// </summary>
        [Fact]
        public void RolesDeUsuario_TraenLosRolesDeLaEstacionYActualizarLosVuelvePERS()
        {
            int idRol = new RolEstacionBL().InsertarRolEstacion(new RolEstacion { IdEstacion = 1, NombreRol = Unico("Rol "), Activo = true });
            Assert.True(idRol > 0);
            Assert.Contains(new RolUsuarioBL().TraerRolesUsuario(1), r => r.IdRolUsuario == idRol.ToString());
            Assert.DoesNotContain(new RolUsuarioBL().TraerRolesUsuario(2), r => r.IdRolUsuario == idRol.ToString());

            UsuarioBL usuarioBL = new UsuarioBL();
            Usuario usuario = new Usuario { usuario = Unico("r"), Clave = "x", Nombre = "Rol", Apellido = "Cambio", Activo = true, IdPropietarioEDS = 1, IdRolUsuario = "PROP" };
            usuario.IdUsuario = usuarioBL.InsertarUsuario(usuario, 1);
            // Puts the numeric role id where a role code goes; after the update the stored code is
            // PERS and the id sits in IdRolEstacion, as the read-back asserts.
            usuario.IdRolUsuario = idRol.ToString();
            Assert.Equal(1, usuarioBL.ActualizarUsuario(usuario));
            Usuario guardado = usuarioBL.TraerUsuario(usuario.IdUsuario);
            Assert.Equal("PERS", guardado.IdRolUsuario);
            Assert.Equal(idRol, guardado.IdRolEstacion);

            // A role with no permission rows yet still lists every resource, all off.
            var recursos = new RolEstacionBL().TraerRolEstacion(1, idRol);
            // One entry per resource from RecursosBL, and none of them active at resource or
            // sub-resource level.
            Assert.Equal(new RecursosBL().TraerRecursos().Count, recursos.Count);
            Assert.All(recursos, r => Assert.False(r.RecursoRolEstacionActivo || r.listSubRecursoRolEstacionModel.Any(s => s.SubRecursoRolEstacionActivo)));
            // The same role asked for under station 2 yields nothing.
            Assert.Empty(new RolEstacionBL().TraerRolEstacion(2, idRol));
        }

        /// <summary>
        /// A cedula is unique only within a station: the same attendant goes into station 1 and a
        /// fresh station, and a third insert into that station returns -1.
        /// </summary>
        [Fact]
        public void Vendedor_CedulaRepetidaSoloDentroDeLaEstacion()
        {
            // Adds a station straight in the database and takes its new id from LAST_INSERT_ID.
            int idEstacion = Convert.ToInt32(Conexion.Escalar("INSERT INTO Estacion (NombreEstacion, Activo, IdPropietarioEDS) VALUES (@n, 1, 1); SELECT LAST_INSERT_ID();",
                "@n", Unico("EDS vendedores ")));
            string cedula = Unico("8");
            IsleroBL isleroBL = new IsleroBL();
            Islero islero = new Islero { idEstacion = 1, cedula = cedula, nombres = "Ana", apellidos = "Uno", clave = "1", activo = true };
            Assert.True(isleroBL.InsertarIslero(islero) > 0);
            islero.idEstacion = idEstacion;
            int idOtro = isleroBL.InsertarIslero(islero);
            Assert.True(idOtro > 0);
            Assert.Equal(-1, isleroBL.InsertarIslero(islero));
            // Updating through the second copy's id changes that row, read back by id.
            islero.idIslero = idOtro;
            islero.nombres = "Ana Maria";
            Assert.Equal(1, isleroBL.ActualizarIslero(islero));
            Assert.Equal("Ana Maria", isleroBL.traerIslero(idOtro).nombres);
        }
    }
}
