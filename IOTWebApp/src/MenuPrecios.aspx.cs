/*
 * Sets which price links are shown. For users with role "PERS", the station role's resources are
 * loaded through RolEstacionBL, and each link takes the active flag of its sub-resource under
 * "PreciosEDS". Other roles, and an empty result, leave the links as the markup defines them.
 */
using Entidades;
using System;
using System.Collections.Generic;
using System.Web.UI;
using IOTControl;
using System.Web.UI.HtmlControls;

namespace IOTWebApp
{
    public class MenuPrecios : Page
    {
        private SessionSky sessionSky;

        #region VARIABLES CONTROLES
        protected HtmlAnchor PreciosProductos;
        protected HtmlAnchor PreciosProductoProgramado;

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // Runs on every request, postbacks included; this page checks no station module.
            if (sessionSky.UsuarioRegistrado.IdRolUsuario.Equals("PERS"))
            {
                RolEstacionBL objRolEstacionBL = new RolEstacionBL();
                List<RolEstacionModel> listRolEstacionModel = objRolEstacionBL.TraerRolEstacion(sessionSky.IdEstacion, sessionSky.UsuarioRegistrado.IdRolEstacion);
                if (listRolEstacionModel.Count > 0)
                {
                    foreach (var rolEstacion in listRolEstacionModel)
                    {
                        if (rolEstacion.NombreRecurso == "PreciosEDS")
                        {
                            // Names must match exactly, accents included, so "Programación
                            // Precios" without its accent would not be found.
                            foreach (SubRecursosRolEstacionModel subrecurso in rolEstacion.listSubRecursoRolEstacionModel)
                            {
                                if (subrecurso.NombreSubRecurso == "Precios Actuales EDS")
                                    this.PreciosProductos.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                if (subrecurso.NombreSubRecurso == "Programación Precios")
                                    this.PreciosProductoProgramado.Visible = subrecurso.SubRecursoRolEstacionActivo;
                            }
                        }
                    }
                }
            }
        }

       
    }
}
