/*
 * Sends the user to LogOut.aspx when the station modules in the "SessionSky" session object do not
 * include "INVCO"; otherwise the page renders only its markup.
 */
using Entidades;
using System;
using System.Web.UI;

namespace IOTWebApp
{
    public class MenuInventarioCombustible : Page
    {
        private SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!sessionSky.ModulosEstacion.Contains("INVCO"))
            {
                Response.Redirect("LogOut.aspx");
            }
        }
    }
}
