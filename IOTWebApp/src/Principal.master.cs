/*
 * Master page shared by the site's pages. It sends users without a session object to log out, then
 * on first load shows the user's name and shapes the menu. Shared-client users ("CLIC") get only
 * the local-fleet links. All other users get a station dropdown, a module list stored in
 * sessionSky.ModulosEstacion that drives the menu, role rules, per-resource overrides for "PERS"
 * users, and a favorites button. The favorites button's text carries its state: the click handler
 * adds or removes the page depending on whether that text contains "Quitar".
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class Principal : System.Web.UI.MasterPage
    {
        /// <summary>
        /// Read from the session on every Load, postbacks included, because the click and selection
        /// handlers run after Load and use it.
        /// </summary>
        private SessionSky sessionSky;

        #region Events
        /// <summary>
        /// Runs before the content page loads; without a session object (expired or never signed
        /// in) the user is sent to log out, as the pages with a module check do.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            if (Session["SessionSky"] == null)
            {
                // Response.Redirect ends the request here, so no later event of this master or the
                // content page runs with a null session.
                Response.Redirect("LogOut.aspx");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!Page.IsPostBack)
            {
                LabelUsuario.Text = sessionSky.UsuarioRegistrado.Nombre + " " + sessionSky.UsuarioRegistrado.Apellido;
                // Shared clients skip the station dropdown, the module lookup and the favorites
                // check below.
                if (sessionSky.UsuarioRegistrado.IdRolUsuario == "CLIC") //Clientes compartidos
                {
                    ActivarModulosClientesCompartidos();
                }
                else
                {
                    //Llenar DropDownList con la lista de estaciones
                    List<KeyValuePair<int, string>> list = new List<KeyValuePair<int, string>>();
                    foreach (Estacion estacion in sessionSky.ListEstaciones)
                    {
                        int idEstacion = estacion.IdEstacion;
                        string nombreEstacion = estacion.NombreEstacion;

                        list.Add(new KeyValuePair<int, string>(idEstacion, nombreEstacion));
                    }
                    DropDownListEstacion.Items.Clear();
                    DropDownListEstacion.DataSource = list.OrderBy(item => item.Value);
                    DropDownListEstacion.DataValueField = "Key";
                    DropDownListEstacion.DataTextField = "Value";
                    DropDownListEstacion.DataBind();
                    DropDownListEstacion.SelectedIndex = 0;
                    // An IdEstacion of -1 means no station has been chosen yet, so the first
                    // listed station is adopted. With stations 7 "Norte" and 3 "Centro", the
                    // sorted list starts with Centro, so the session gets id 3 and the name
                    // Centro.
                    if (sessionSky.IdEstacion.Equals(-1))
                    {
                        sessionSky.IdEstacion = Convert.ToInt32(DropDownListEstacion.SelectedValue);
                        sessionSky.NombreEstacion = DropDownListEstacion.SelectedItem.Text;
                        Session["SessionSky"] = sessionSky;
                    }
                    // The session's station must be one of the listed stations; setting
                    // SelectedValue to an id not among the bound items throws.
                    DropDownListEstacion.SelectedValue = sessionSky.IdEstacion.ToString();
                    // Runs after the station id is settled, because the module lookup queries by
                    // sessionSky.IdEstacion.
                    ValidarModulosEstacion();

                    //Verificar página favorita
                    string currentUrl = HttpContext.Current.Request.Url.AbsolutePath;
                    FavoritosBL favoritosBl = new FavoritosBL();
                    // The lookup is keyed by request path and user id. A result of 1 shows the
                    // button in the add form the markup defines, 2 switches it to the remove form,
                    // and any other value leaves its visibility as the markup set it.
                    int existeFavorito = favoritosBl.ValidarPagina(currentUrl, sessionSky.UsuarioRegistrado.IdUsuario);
                    if (existeFavorito == 1)
                    {
                        LinkButtonFavoritos.Visible = true;
                    }
                    else if (existeFavorito == 2)
                    {
                        LinkButtonFavoritos.CssClass = "btn btn-danger btn-sm";
                        // The word "Quitar" in this text is what LinkButtonInsertarFavorito_Click
                        // tests to decide between removing and adding.
                        LinkButtonFavoritos.Text = "<i class=\"fa fa-star-o\" aria-hidden=\"true\"></i>Quitar página de favoritos";
                        LinkButtonFavoritos.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the current page in the user's favorites. The business call returns a string,
        /// and success is any result that contains "EXITO". On success the button swaps to the
        /// opposite style and text, so the next click does the reverse. On failure it stays as it
        /// was and an error message is shown.
        /// </summary>
        protected void LinkButtonInsertarFavorito_Click(object sender, EventArgs e)
        {
            LinkButtonFavoritos.Enabled = false;
            // Hides any earlier message before a new one may be shown.
            LabelMensaje.Visible = false;
            string currentUrl = HttpContext.Current.Request.Url.AbsolutePath;
            FavoritosBL favoritosBl = new FavoritosBL();
            if (LinkButtonFavoritos.Text.Contains("Quitar"))
            {
                if (favoritosBl.DesactivarFavorito(currentUrl, sessionSky.UsuarioRegistrado.IdUsuario).Contains("EXITO"))
                {
                    MostrarMensajeExito(LabelMensaje, "Se eliminó esta página de su lista de favoritos");
                    LinkButtonFavoritos.CssClass = "btn btn-info btn-sm";
                    LinkButtonFavoritos.Text = "<i class=\"fa fa-star\" aria-hidden=\"true\"></i>Agregar página a favoritos";
                }
                else
                {
                    MostrarMensajeError(LabelMensaje, "No fue posible eliminar esta página de su lista de favoritos. Error del servidor.");
                }
            }
            else
            {
                if (favoritosBl.InsertarFavorito(currentUrl, sessionSky.UsuarioRegistrado.IdUsuario).Contains("EXITO"))
                {
                    MostrarMensajeExito(LabelMensaje, "Se agregó correctamente esta página como favorita");
                    LinkButtonFavoritos.CssClass = "btn btn-danger btn-sm";
                    LinkButtonFavoritos.Text = "<i class=\"fa fa-star-o\" aria-hidden=\"true\"></i>Quitar página de favoritos";
                }
                else
                {
                    MostrarMensajeError(LabelMensaje, "No fue posible agregar esta pagina como favorita. Error del servidor.");
                }
            }
            LinkButtonFavoritos.Enabled = true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows a message in an HTML element. Setting the class attribute replaces whatever
        /// classes the element had, and InnerText HTML-encodes the text.
        /// </summary>
        private void MostrarMensajeError(HtmlGenericControl label, string mensaje)
        {
            label.Visible = true;
            label.Attributes["class"] = "alert alert-danger";
            label.InnerText = mensaje;
        }

        private void MostrarMensajeExito(HtmlGenericControl label, string mensaje)
        {
            label.Visible = true;
            label.Attributes["class"] = "alert alert-success";
            label.InnerText = mensaje;
        }

        /// <summary>
        /// Shared clients get a module list of exactly one entry, "FLOTL", plus both local-fleet
        /// links. The EstacionModuloSKY object built here only supplies that id; its other fields
        /// are not read in this method. Links not named below keep the visibility the markup gives
        /// them.
        /// </summary>
        private void ActivarModulosClientesCompartidos()
        {
            HyperLinkFlotaLocal1.Visible = true;
            HyperLinkFlotaLocal2.Visible = true;
            //Guardar en ModulosEstacion el módulo de FLOTL
            EstacionModuloSKY estacionModuloSkyBl = new EstacionModuloSKY();
            estacionModuloSkyBl.IdModuloSKY = "FLOTL";
            estacionModuloSkyBl.Activo = true;
            estacionModuloSkyBl.FechaModificacion = DateTime.Parse("2019-05-25 00:00:00");
            estacionModuloSkyBl.IdEstacion = 0;
            estacionModuloSkyBl.Precio = 0;
            List<string> modulosEstacion = new List<string>();
            modulosEstacion.Add(estacionModuloSkyBl.IdModuloSKY);
            // ModulosEstacion is replaced, not merged, so any codes stored earlier are dropped.
            sessionSky.ModulosEstacion = modulosEstacion;
            //Ocultar todas las otras opciones de menu
            HyperLinkDashboard1.Visible = false;
            HyperLinkEstadoEDS1.Visible = false;
            // With the station dropdown hidden, these users have no control that raises
            // DropDownListEstacion_SelectedIndexChanged.
            DropDownListEstacion.Visible = false;
            HyperLinkLogPaquetes1.Visible = false;
            HyperLinkMapeoEDS1.Visible = false;
            HyperLinkPrecios1.Visible = false;
            HyperLinkPersonalizacionRecibo1.Visible = false;
            HyperLinkCortes1.Visible = false;
            HyperLinkUsuarios1.Visible = false;
            HyperLinkVendedores1.Visible = false;
            HyperLinkVentasCombustible1.Visible = false;
            HyperLinkDashboard2.Visible = false;
            HyperLinkEstadoEDS2.Visible = false;
            HyperLinkLogPaquetes2.Visible = false;
            HyperLinkMapeoEDS2.Visible = false;
            HyperLinkPrecios2.Visible = false;
            HyperLinkPersonalizacionRecibo2.Visible = false;
            HyperLinkCortes2.Visible = false;
            HyperLinkUsuarios2.Visible = false;
            HyperLinkVendedores2.Visible = false;
            HyperLinkVentasCombustible2.Visible = false;
        }

        protected void DropDownListEstacion_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A selection updates the session's station id and name and refreshes its module list.
            // It then redirects to Home.aspx, which arrives as a new, non-postback request.
            sessionSky.IdEstacion = Convert.ToInt32(DropDownListEstacion.SelectedValue);
            sessionSky.NombreEstacion = DropDownListEstacion.SelectedItem.Text;
            Session["SessionSky"] = sessionSky;
            ValidarModulosEstacion();
            Response.Redirect("Home.aspx");
        }

        /// <summary>
        /// Sets sessionSky.ModulosEstacion to the module codes of the current station. Each pair of
        /// menu links (suffix 1 and 2, one per menu) is shown only when its code is present:
        /// "CANAS" Canastilla, "FLOTL" FlotaLocal, "INVCO" InventarioCombustible, "RFULL" Cortes.
        /// Role rules follow, and for "PERS" users the resource overrides run last, so they take
        /// precedence.
        /// </summary>
        private void ValidarModulosEstacion()
        {
            //Obtener y guardar en sessionSky la lista de módulos activos en esta estación. Se obtiene la lista cuando se carga la página y cuando se selecciona una estación en el DropDownList
            EstacionBL estacionBl = new EstacionBL();
            List<EstacionModuloSKY> modulosEstacion = estacionBl.traerModulosEstacion(sessionSky.IdEstacion, "");
            List<string> iconModulosEstacion = new List<string>();
            foreach (EstacionModuloSKY estacionModuloSkyBl in modulosEstacion)
            {
                iconModulosEstacion.Add(estacionModuloSkyBl.IdModuloSKY);
            }
            sessionSky.ModulosEstacion = iconModulosEstacion;
            // For modules ["CANAS","INVCO"], Canastilla and InventarioCombustible show, while
            // FlotaLocal and Cortes hide.
            HyperLinkCanastilla1.Visible = iconModulosEstacion.Contains("CANAS");
            HyperLinkCanastilla2.Visible = iconModulosEstacion.Contains("CANAS");
            HyperLinkFlotaLocal1.Visible = iconModulosEstacion.Contains("FLOTL");
            HyperLinkFlotaLocal2.Visible = iconModulosEstacion.Contains("FLOTL");
            HyperLinkInventarioCombustible1.Visible = iconModulosEstacion.Contains("INVCO");
            HyperLinkInventarioCombustible2.Visible = iconModulosEstacion.Contains("INVCO");
            HyperLinkCortes1.Visible = iconModulosEstacion.Contains("RFULL");
            HyperLinkCortes2.Visible = iconModulosEstacion.Contains("RFULL");
            // Only owners ("PROP") and administrators ("ADMI") see Usuarios; EDS mapping (station
            // setup and modules) only administrators; packet log is hidden for every role.
            if (sessionSky.UsuarioRegistrado.IdRolUsuario.Equals("PROP") || sessionSky.UsuarioRegistrado.IdRolUsuario.Equals("ADMI"))
            {
                HyperLinkLogPaquetes1.Visible = false;
                HyperLinkMapeoEDS1.Visible = sessionSky.UsuarioRegistrado.IdRolUsuario.Equals("ADMI");
                HyperLinkUsuarios1.Visible = true;
                HyperLinkLogPaquetes2.Visible = false;
                HyperLinkMapeoEDS2.Visible = sessionSky.UsuarioRegistrado.IdRolUsuario.Equals("ADMI");
                HyperLinkUsuarios2.Visible = true;
            }
            else
            {
                HyperLinkLogPaquetes1.Visible = false;
                HyperLinkMapeoEDS1.Visible = false;
                HyperLinkUsuarios1.Visible = false;
                HyperLinkLogPaquetes2.Visible = false;
                HyperLinkMapeoEDS2.Visible = false;
                HyperLinkUsuarios2.Visible = false;
            }

            // Runs after the module and role settings, so each resource record overrides them. For
            // example, a "PERS" user whose Usuarios resource is active sees Usuarios again after
            // the else branch hid it.
            if (sessionSky.UsuarioRegistrado.IdRolUsuario.Equals("PERS"))
            {
                TraerRecursosRolEstacion();
            }
        }

        /// <summary>
        /// Loads the resource flags for the session's station and the user's station role. For each
        /// record it compares IdRecurso with a RecursosEnum value converted to int, and sets both
        /// links of the matching pair to the record's Activo. Links whose resource has no record
        /// keep their earlier visibility. If several records share an id, the last one in the
        /// sequence wins.
        /// </summary>
        public void TraerRecursosRolEstacion() {
            RecursosRolEstacionBL recursosRolEstacionBL = new RecursosRolEstacionBL();
            IEnumerable<RecursosRolEstacion> recursosRolEstacion = recursosRolEstacionBL.TraerRecursosRol(this.sessionSky.IdEstacion, this.sessionSky.UsuarioRegistrado.IdRolEstacion);
            foreach (RecursosRolEstacion recursoRolEstacion in recursosRolEstacion)
            {
                // For example, a record with the Dashboard id and Activo false hides both
                // Dashboard links; nothing earlier in ValidarModulosEstacion sets them.
                if(recursoRolEstacion.IdRecurso == Convert.ToInt32(RecursosEnum.Dashboard))
                {
                    if (recursoRolEstacion.Activo)
                    {
                        HyperLinkDashboard1.Visible = true;
                        HyperLinkDashboard2.Visible = true;
                    }
                    else
                    {
                        HyperLinkDashboard1.Visible = false;
                        HyperLinkDashboard2.Visible = false;
                    }
                }
                if (recursoRolEstacion.IdRecurso == Convert.ToInt32(RecursosEnum.EstadoEDS))
                {
                    if (recursoRolEstacion.Activo)
                    {
                        HyperLinkEstadoEDS1.Visible = true;
                        HyperLinkEstadoEDS2.Visible = true;
                    }
                    else
                    {
                        HyperLinkEstadoEDS1.Visible = false;
                        HyperLinkEstadoEDS2.Visible = false;
                    }
                }
                // The Canasta and FlotaLocal records here can undo the "CANAS" and "FLOTL" module
                // checks in either direction.
                if(recursoRolEstacion.IdRecurso == Convert.ToInt32(RecursosEnum.Canasta))
                {
                    if (recursoRolEstacion.Activo)
                    {
                        HyperLinkCanastilla1.Visible = true;
                        HyperLinkCanastilla2.Visible = true;
                    }
                    else
                    {
                        HyperLinkCanastilla1.Visible = false;
                        HyperLinkCanastilla2.Visible = false;
                    }
                }
                if(recursoRolEstacion.IdRecurso == Convert.ToInt32(RecursosEnum.FlotaLocal))
                {
                    if (recursoRolEstacion.Activo)
                    {
                        HyperLinkFlotaLocal1.Visible = true;
                        HyperLinkFlotaLocal2.Visible = true;
                    }
                    else
                    {
                        HyperLinkFlotaLocal1.Visible = false;
                        HyperLinkFlotaLocal2.Visible = false;
                    }
                }
                if (recursoRolEstacion.IdRecurso == Convert.ToInt32(RecursosEnum.InventarioCombustible))
                {
                    if (recursoRolEstacion.Activo)
                    {
                        HyperLinkInventarioCombustible1.Visible = true;
                        HyperLinkInventarioCombustible2.Visible = true;
                    }
                    else
                    {
                        HyperLinkInventarioCombustible1.Visible = false;
                        HyperLinkInventarioCombustible2.Visible = false;
                    }
                }
                if (recursoRolEstacion.IdRecurso == Convert.ToInt32(RecursosEnum.MapeoEDS))
                {
                    // Both branches hide the MapeoEDS links, so for "PERS" users they end hidden
                    // whatever Activo holds.
                    if (recursoRolEstacion.Activo)
                    {
                        HyperLinkMapeoEDS1.Visible = false;
                        HyperLinkMapeoEDS2.Visible = false;
                    }
                    else
                    {
                        HyperLinkMapeoEDS1.Visible = false;
                        HyperLinkMapeoEDS2.Visible = false;
                    }
                }
                if (recursoRolEstacion.IdRecurso == Convert.ToInt32(RecursosEnum.Precios))
                {
                    if (recursoRolEstacion.Activo)
                    {
                        HyperLinkPrecios1.Visible = true;
                        HyperLinkPrecios2.Visible = true;
                    }
                    else
                    {
                        HyperLinkPrecios1.Visible = false;
                        HyperLinkPrecios2.Visible = false;
                    }
                }
                if (recursoRolEstacion.IdRecurso == Convert.ToInt32(RecursosEnum.PersonalizacionRecibo))
                {
                    if (recursoRolEstacion.Activo)
                    {
                        HyperLinkPersonalizacionRecibo1.Visible = true;
                        HyperLinkPersonalizacionRecibo2.Visible = true;
                    }
                    else
                    {
                        HyperLinkPersonalizacionRecibo1.Visible = false;
                        HyperLinkPersonalizacionRecibo2.Visible = false;
                    }
                }
                if (recursoRolEstacion.IdRecurso == Convert.ToInt32(RecursosEnum.Cortes))
                {
                    if (recursoRolEstacion.Activo)
                    {
                        HyperLinkCortes1.Visible = true;
                        HyperLinkCortes2.Visible = true;
                    }
                    else
                    {
                        HyperLinkCortes1.Visible = false;
                        HyperLinkCortes2.Visible = false;
                    }
                }
                // The Reportes links are set nowhere else in this class; without a record they
                // keep the markup's visibility.
                if (recursoRolEstacion.IdRecurso == Convert.ToInt32(RecursosEnum.Reportes))
                {
                    if (recursoRolEstacion.Activo)
                    {
                        HyperLinkReportes1.Visible = true;
                        HyperLinkReportes2.Visible = true;
                    }
                    else
                    {
                        HyperLinkReportes1.Visible = false;
                        HyperLinkReportes2.Visible = false;
                    }
                }
                if (recursoRolEstacion.IdRecurso == Convert.ToInt32(RecursosEnum.Usuarios))
                {
                    if (recursoRolEstacion.Activo)
                    {
                        HyperLinkUsuarios1.Visible = true;
                        HyperLinkUsuarios2.Visible = true;
                    }
                    else
                    {
                        HyperLinkUsuarios1.Visible = false;
                        HyperLinkUsuarios2.Visible = false;
                    }
                }
                if (recursoRolEstacion.IdRecurso == Convert.ToInt32(RecursosEnum.Vendedores))
                {
                    if (recursoRolEstacion.Activo)
                    {
                        HyperLinkVendedores1.Visible = true;
                        HyperLinkVendedores2.Visible = true;
                    }
                    else
                    {
                        HyperLinkVendedores1.Visible = false;
                        HyperLinkVendedores2.Visible = false;
                    }
                }
                // Last comparison; a record whose id matches none of these cases changes nothing.
                if (recursoRolEstacion.IdRecurso == Convert.ToInt32(RecursosEnum.VentasCombustible))
                {
                    if (recursoRolEstacion.Activo)
                    {
                        HyperLinkVentasCombustible1.Visible = true;
                        HyperLinkVentasCombustible2.Visible = true;
                    }
                    else
                    {
                        HyperLinkVentasCombustible1.Visible = false;
                        HyperLinkVentasCombustible2.Visible = false;
                    }
                }
            }
        }
        #endregion
    }
}
