/*
 * Controls access to the cuts menu. If the station's module list lacks "RFULL", it sends the user
 * to log out. For users with role id "PERS", it looks up the station role's resources and shows
 * the scheduled-cuts link only when that sub-resource is active.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace IOTWebApp
{
    public partial class MenuCortes : System.Web.UI.Page
    {
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // Response.Redirect ends the request by default, so the checks below do not run after
            // a logout redirect.
            if (sessionSky.ModulosEstacion.Contains("RFULL") == false)
            {
                Response.Redirect("LogOut.aspx");
            }
            // Only role "PERS" is filtered here; other roles see the link as it is declared in the
            // markup.
            if (sessionSky.UsuarioRegistrado.IdRolUsuario.Equals("PERS"))
            {
                RolEstacionBL rolEstacionBL = new RolEstacionBL();
                List<RolEstacionModel> resultado = rolEstacionBL.TraerRolEstacion(sessionSky.IdEstacion, sessionSky.UsuarioRegistrado.IdRolEstacion);
                if (resultado.Count > 0)
                {
                    foreach (RolEstacionModel item in resultado)
                    {
                        // Matching is by exact resource and sub-resource name. If a name appears
                        // more than once, the last match sets the visibility.
                        if (item.NombreRecurso == "CortesEDS")
                        {
                            foreach (SubRecursosRolEstacionModel subItem in item.listSubRecursoRolEstacionModel)
                            {
                                if (subItem.NombreSubRecurso == "Programación Cortes")
                                {
                                    this.CortesProgramados.Visible = subItem.SubRecursoRolEstacionActivo;
                                }
                            }
                        }
                    }
                }
            }

        }
    }
}
