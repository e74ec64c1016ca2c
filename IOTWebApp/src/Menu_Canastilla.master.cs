/*
 * Controls access to the canastilla section and what it shows. A station whose modules do not
 * include "CANAS" is sent to LogOut.aspx; for a user with role "PERS", each menu entry's
 * visibility comes from the sub-resources of that role's "Canastilla" resource, fetched through
 * RolEstacionBL. Entries that have no matching sub-resource keep the visibility set in markup, as
 * do all entries for other roles. PopulateTreeViewControl turns the same role model into tree
 * nodes checked by their active flags.
 */
using Entidades;
using IOTControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class MenuCanastilla : System.Web.UI.Page
    {
        private SessionSky sessionSky;
        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // Runs on every request, postbacks included; LogOut.aspx clears the whole session, so
            // failing this check also ends the login.
            if (!sessionSky.ModulosEstacion.Contains("CANAS"))
            {
                Response.Redirect("LogOut.aspx");
            }

            // Only the "PERS" role is filtered here; for any other role the loop is skipped.
            if (sessionSky.UsuarioRegistrado.IdRolUsuario.Equals("PERS"))
            {

                List<RolEstacionModel> listaRol = new RolEstacionBL().TraerRolEstacion(sessionSky.IdEstacion, sessionSky.UsuarioRegistrado.IdRolEstacion);

                if (listaRol.Count > 0)
                {
                    foreach (var rol in listaRol)
                    {
                        // Names are compared exactly and case-sensitively, so a resource or
                        // sub-resource whose name differs in the data leaves its menu entry
                        // unchanged.
                        if (rol.NombreRecurso == "Canastilla")
                        {
                            foreach (var subRecurso in rol.listSubRecursoRolEstacionModel)
                            {
                                if (subRecurso.NombreSubRecurso == "Dashboard")
                                {
                                    this.DashBoardCanastilla.Visible = subRecurso.SubRecursoRolEstacionActivo;
                                }


                                if (subRecurso.NombreSubRecurso == "VentasCanastilla")
                                {
                                    this.VentasCanastilla.Visible = subRecurso.SubRecursoRolEstacionActivo;
                                }

                                if (subRecurso.NombreSubRecurso == "ProductosCanastilla")
                                {
                                    this.ProductosCanastilla.Visible = subRecurso.SubRecursoRolEstacionActivo;
                                }

                                if (subRecurso.NombreSubRecurso == "SubirProductosCanastilla")
                                {
                                    this.SubirProductosCanastilla.Visible = subRecurso.SubRecursoRolEstacionActivo;
                                }

                                if (subRecurso.NombreSubRecurso == "AnularVentaCanastilla")
                                {
                                    this.AnularVentaCanastilla.Visible = subRecurso.SubRecursoRolEstacionActivo;
                                }

                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Creates a parent node for each resource, with its id as the node value and its active
        /// flag as Checked, then adds one child per sub-resource built the same way. Each parent is
        /// collapsed so that only resource names show at first.
        /// </summary>
        private void PopulateTreeViewControl(List<RolEstacionModel> listRecursos)
        {
            TreeNode parentNode = null;
            foreach (RolEstacionModel item in listRecursos)
            {
                parentNode = new TreeNode(item.NombreRecurso, item.IdRecurso.ToString());
                if (item.RecursoRolEstacionActivo)
                {
                    parentNode.Checked = true;
                }
                else
                {
                    parentNode.Checked = false;
                }


                foreach (SubRecursosRolEstacionModel subRecurso in item.listSubRecursoRolEstacionModel)
                {
                    TreeNode childNode = new TreeNode(subRecurso.NombreSubRecurso, subRecurso.IdSubRecurso.ToString());
                    parentNode.ChildNodes.Add(childNode);

                    if (subRecurso.SubRecursoRolEstacionActivo)
                    {
                        childNode.Checked = true;
                    }
                    else
                    {
                        childNode.Checked = false;
                    }
                }

 


                // Collapse sets Expanded to false, so the child nodes stay hidden until the node
                // is opened.
                parentNode.Collapse();

            }

        }
    }
}
