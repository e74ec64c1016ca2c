/*
 * Warns on each render when an active billing resolution of the session's station nears its end
 * date, and exposes two session-bound page methods that list and deactivate the signed-in user's
 * favorites. All of them read the SessionSky object stored in session under "SessionSky".
 */
namespace IOTWebApp
{
    using Entidades;
    using IOTControl;
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Services;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public partial class Home : System.Web.UI.Page
    {
        [ThreadStatic]
        private static SessionSky sessionSky;

        // PreRender, not Load: the master picks the session's station in its own Load, which runs
        // after the page's Load, so on the first visit after sign-in the station is set only by now.
        protected void Page_PreRender(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            ResolucionFacturacionBL resolucionFacturacionBL = new ResolucionFacturacionBL();
            List< ResolucionFacturacion > ListaResoluciones = resolucionFacturacionBL.TraerResolucionesFacturacion(sessionSky.IdEstacion);
            foreach(ResolucionFacturacion resolucion in ListaResoluciones )
            {
                if (resolucion.Activa)
                {
                    // Only dates are compared: an end date two days ahead gives 2, and a past one
                    // gives a negative number.
                    int diasRestantes = (resolucion.FechaFin.Date - DateTime.Now.Date).Days;

                    // With DiasAlerta 5, any value up to 5, expired resolutions included, shows
                    // the warning; several matches still show one message.
                    if (diasRestantes <= resolucion.DiasAlerta)
                    {
                        LabelMensaje.CssClass = "alert alert-danger";
                        LabelMensaje.Text = "Se esta llegando a la fecha limite de la resolucion";
                        LabelMensaje.Visible = true;
                    }

                }
            }

        }

        /// <summary>
        /// Static page methods have no page instance, so session is read through
        /// HttpContext.Current.
        /// </summary>
        private static SessionSky TraerSessionSky()
        {
            return (SessionSky)HttpContext.Current.Session["SessionSky"];
        }

        [WebMethod(EnableSession = true)]
        public static List<Favorito> GetListaFavoritos()
        {
            // Any failure, such as a missing session, yields an empty list.
            try
            {
                return new FavoritosBL().TraerFavoritosUsuario(TraerSessionSky().UsuarioRegistrado.IdUsuario);
            }
            catch (Exception)
            {
                return new List<Favorito>();
            }
        }

        [WebMethod(EnableSession = true)]
        public static string DesactivarFavorito(string pUrlPagina)
        {
            // Returns the business layer's text or the exception message, so callers always get a
            // string.
            try
            {
                return new FavoritosBL().DesactivarFavorito(pUrlPagina, TraerSessionSky().UsuarioRegistrado.IdUsuario);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
