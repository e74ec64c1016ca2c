/*
 * Shows or hides the station-roles and station-users links of the users menu. For role "PERS",
 * each link's visibility is set from the active flag of the sub-resource with the same name under
 * the "UsuariosEDS" resource of the user's station role. For other roles, and for names that are
 * not found, the links keep their markup visibility.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace IOTWebApp
{
    public partial class MenuUsuarios : System.Web.UI.Page
    {
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            if (sessionSky.UsuarioRegistrado.IdRolUsuario.Equals("PERS"))
            {
                RolEstacionBL rolEstacionBL = new RolEstacionBL();
                // Gets the resources and sub-resources granted to the user's station role at the
                // current station.
                List<RolEstacionModel> resultado = rolEstacionBL.TraerRolEstacion(sessionSky.IdEstacion, sessionSky.UsuarioRegistrado.IdRolEstacion);
                if (resultado.Count > 0)
                {
                    foreach (RolEstacionModel item in resultado)
                    {
                        if (item.NombreRecurso == "UsuariosEDS")
                        {
                            foreach (SubRecursosRolEstacionModel subItem in item.listSubRecursoRolEstacionModel)
                            {
                                // Exact name comparisons; each link is driven only by its own
                                // sub-resource entry.
                                if (subItem.NombreSubRecurso == "Roles Estación")
                                {
                                    this.RolesEstacion.Visible = subItem.SubRecursoRolEstacionActivo;
                                }

                                if (subItem.NombreSubRecurso == "Usuarios Estación")
                                {
                                    this.Usuarios.Visible = subItem.SubRecursoRolEstacionActivo;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
