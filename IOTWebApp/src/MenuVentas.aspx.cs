/*
 * Sets which sales links are shown. For users with role "PERS", the station role's resources are
 * loaded through RolEstacionBL, and the Ventas and VentasRecuperadas links take the active flags
 * of their sub-resources under "VentasEDS". Facturas and FacturasElectronicas are not changed
 * here, and other roles keep the markup's visibility.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace IOTWebApp
{
    public class MenuVentas : Page
    {
        private SessionSky sessionSky;

        #region VARIABLES CONTROLES
        protected HtmlAnchor Ventas;
        protected HtmlAnchor VentasRecuperadas;
        protected HtmlAnchor Facturas;
        protected HtmlAnchor FacturasElectronicas;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            // Runs on every request, postbacks included; a missing session entry makes this line
            // throw NullReferenceException.
            if (sessionSky.UsuarioRegistrado.IdRolUsuario.Equals("PERS"))
            {
                RolEstacionBL objRolEstacionBL = new RolEstacionBL();
                List<RolEstacionModel> listRolEstacionModel = objRolEstacionBL.TraerRolEstacion(sessionSky.IdEstacion, sessionSky.UsuarioRegistrado.IdRolEstacion);
                if (listRolEstacionModel.Count > 0)
                {
                    foreach(var rolEstacion in listRolEstacionModel)
                    {
                        if (rolEstacion.NombreRecurso == "VentasEDS")
                        {
                            // Names must match exactly; an unmatched name changes nothing, and a
                            // repeated one lets its last entry win.
                            foreach (SubRecursosRolEstacionModel subrecurso in rolEstacion.listSubRecursoRolEstacionModel)
                            {
                                if (subrecurso.NombreSubRecurso == "Ventas Combustible")
                                    this.Ventas.Visible = subrecurso.SubRecursoRolEstacionActivo;
                                if (subrecurso.NombreSubRecurso == "Ventas Recuperadas Combustible")
                                    this.VentasRecuperadas.Visible = subrecurso.SubRecursoRolEstacionActivo;
                            }
                        }
                    }
                }
            }
        }
    }
}
