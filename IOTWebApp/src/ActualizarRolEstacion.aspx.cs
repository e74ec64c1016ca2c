/*
 * Edits a station role's name, active flag and resource permissions, shown as a two-level checkbox
 * tree of resources and sub-resources. On the first request, if a role id is in the session, the
 * tree is built from that role's resource rows. If there are no such rows, the tree lists every
 * resource unchecked, with no children. TreeViewRoles_TreeNodeCheckChanged keeps parent and child
 * checks in step. Confirm updates the role first, and only when that succeeds writes one row for
 * every node, with its checked state as Activo.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class ActualizarRolEstacion : System.Web.UI.Page
    {
        #region Globales
        /// <summary>
        /// Set from the session in Page_Load on every request; Confirm takes the role and station
        /// ids from it.
        /// </summary>
        SessionSky sessionSky;
        RolEstacionBL rolEstacionBL = new RolEstacionBL();
        #endregion

        #region Pagina

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            if (!Page.IsPostBack)
            {
                // TreeView check changes do not post back by themselves. This client handler runs
                // on every click on the tree so that the check-change handler can run on the
                // server.
                TreeViewRoles.Attributes.Add("onclick", "postBackByObject()");

                // A role id of -1 means no role was chosen, so the form and the tree stay empty.
                if (!sessionSky.IdRolEstacion.Equals(-1))
                {
                    List<RolEstacionModel> listRecursosEstacion = TraerRolEstacion(sessionSky.IdEstacion, sessionSky.IdRolEstacion);
                    // The role name and active state are taken from the first row.
                    if (listRecursosEstacion.Count > 0)
                    {
                        TextBoxNombreRol.Text = listRecursosEstacion[0].NombreRol;
                        DropDownListActivo.SelectedValue = listRecursosEstacion[0].RolEstacionActivo.ToString();

                        List<KeyValuePair<int, string>> recursoEstacion = new List<KeyValuePair<int, string>>();

                        foreach (RolEstacionModel rolEstacion in listRecursosEstacion)
                        {
                            int idRecurso = rolEstacion.IdRecurso;
                            string NombreRecurso = rolEstacion.NombreRecurso;
                            recursoEstacion.Add(new KeyValuePair<int, string>(idRecurso, NombreRecurso));
                        }
                        PopulateTreeViewControl(listRecursosEstacion);
                    }
                    else
                    {
                        // With no resource rows, the role name and state are filled in, and the
                        // tree lists every resource unchecked.
                        RolEstacion rolEstado = new RolEstacionBL().TraerRol(sessionSky.IdEstacion, sessionSky.IdRolEstacion);
                        TextBoxNombreRol.Text = rolEstado.NombreRol;
                        DropDownListActivo.SelectedValue = rolEstado.Activo.ToString();

                        List<Recursos> listRecursos = new RecursosBL().TraerRecursos();
                        var lts = new List<KeyValuePair<int, string>>();

                        foreach (Recursos item in listRecursos)
                        {
                            int idRecurso = item.IdRecurso;
                            string NombreRecurso = item.NombreRecurso;
                            lts.Add(new KeyValuePair<int, string>(idRecurso, NombreRecurso));
                            // Each node's value holds the resource id as text, and Confirm reads
                            // it back with Convert.ToInt32.
                            TreeNode tNode = new TreeNode(NombreRecurso, idRecurso.ToString());
                            tNode.Checked = false;
                            tNode.Collapse();
                            TreeViewRoles.Nodes.Add(tNode);
                        }
                        TreeViewRoles.ShowCheckBoxes = TreeNodeTypes.All;
                    }
                }
            }
        }
        #endregion

        #region Metodos
        private void TraerRolesEstacion(int idEstacion)
        {
            List<RolEstacion> listRolesEstacion = new RolEstacionBL().TraerRolesEstacion(idEstacion);
            var lts = new List<KeyValuePair<int, string>>();

            foreach (RolEstacion item in listRolesEstacion)
            {
                int idRolEstacion = item.IdRol;
                string nombreRolEstacion = item.NombreRol;
                lts.Add(new KeyValuePair<int, string>(idRolEstacion, nombreRolEstacion));
            }
        }

        /// <summary>
        /// Returns the role's resource rows for the session's station, each row carrying its
        /// sub-resource list, as RolEstacionBL loads them.
        /// </summary>
        private List<RolEstacionModel> TraerRolEstacion(int idEstacion, int idRolEstacion)
        {
            List<RolEstacionModel> listRolesEstacion = new RolEstacionBL().TraerRolEstacion(sessionSky.IdEstacion, idRolEstacion);
            return listRolesEstacion;
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("RolesEstacion.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            // Disabled while the request runs and re-enabled at the end; the catch absorbs every
            // exception, so the re-enable always runs.
            LinkButtonConfirmar.Enabled = false;
            try
            {
                RolEstacionBL _rolEstacionBL = new RolEstacionBL();

                Entidades.RolEstacion objRolEstacion = new Entidades.RolEstacion();

                objRolEstacion.IdRol = sessionSky.IdRolEstacion;
                objRolEstacion.IdEstacion = sessionSky.IdEstacion;
                objRolEstacion.NombreRol = TextBoxNombreRol.Text;
                objRolEstacion.Activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);

                // The role row is updated first. Only a result above 0 lets the resource rows be
                // written; -1 reports that the role already exists and 0 reports a generic error.
                int resultadoRolEstacion = _rolEstacionBL.ActualizarRolEstacion(objRolEstacion);

                if (resultadoRolEstacion > 0)
                {
                    List<RecursosRolEstacion> listRecursosRolEstacion = new List<RecursosRolEstacion>();
                    List<SubRecursosRolEstacion> listSubRecursosRolEstacion = new List<SubRecursosRolEstacion>();

                    // Both branches build the same row, with Activo copying the checked state.
                    // Unchecked resources are therefore written as inactive rather than skipped.
                    // For example, three top-level nodes with one checked give three rows, one of
                    // them active.
                    foreach (TreeNode node in TreeViewRoles.Nodes)
                    {
                        RecursosRolEstacion objRecursosRolEstacion = new RecursosRolEstacion();

                        if (node.Checked)
                        {
                            objRecursosRolEstacion.IdEstacion = sessionSky.IdEstacion;
                            objRecursosRolEstacion.IdRecurso = Convert.ToInt32(node.Value);
                            objRecursosRolEstacion.IdRol = objRolEstacion.IdRol;
                            objRecursosRolEstacion.Activo = Convert.ToBoolean(node.Checked);
                            objRecursosRolEstacion.NombreRecurso = node.Text;
                            listRecursosRolEstacion.Add(objRecursosRolEstacion);
                        }
                        else
                        {
                            objRecursosRolEstacion.IdEstacion = sessionSky.IdEstacion;
                            objRecursosRolEstacion.IdRecurso = Convert.ToInt32(node.Value);
                            objRecursosRolEstacion.IdRol = objRolEstacion.IdRol;
                            objRecursosRolEstacion.Activo = Convert.ToBoolean(node.Checked);
                            objRecursosRolEstacion.NombreRecurso = node.Text;
                            listRecursosRolEstacion.Add(objRecursosRolEstacion);
                        }
                        // Child nodes are flattened into one list whatever the parent's state, so
                        // a checked child under an unchecked parent is saved as active.
                        foreach (TreeNode subNode in node.ChildNodes)
                        {
                            SubRecursosRolEstacion objSubRecursosRolEstacion = new SubRecursosRolEstacion();

                            if (subNode.Checked)
                            {
                                objSubRecursosRolEstacion.IdEstacion = sessionSky.IdEstacion;
                                objSubRecursosRolEstacion.IdSubRecurso = Convert.ToInt32(subNode.Value);
                                objSubRecursosRolEstacion.IdRol = objRolEstacion.IdRol;
                                objSubRecursosRolEstacion.Activo = Convert.ToBoolean(subNode.Checked);
                                objSubRecursosRolEstacion.NombreSubRecurso = subNode.Text;
                                listSubRecursosRolEstacion.Add(objSubRecursosRolEstacion);
                            }
                            else
                            {
                                objSubRecursosRolEstacion.IdEstacion = sessionSky.IdEstacion;
                                objSubRecursosRolEstacion.IdSubRecurso = Convert.ToInt32(subNode.Value);
                                objSubRecursosRolEstacion.IdRol = objRolEstacion.IdRol;
                                objSubRecursosRolEstacion.Activo = Convert.ToBoolean(subNode.Checked);
                                objSubRecursosRolEstacion.NombreSubRecurso = subNode.Text;
                                listSubRecursosRolEstacion.Add(objSubRecursosRolEstacion);
                            }
                        }
                    }
                    // One BL call per row. Return values are not checked, so the success message
                    // appears whenever the role update succeeded. An exception part-way through
                    // leaves the earlier rows already written.
                    foreach (RecursosRolEstacion rre in listRecursosRolEstacion)
                    {
                        new RecursosRolEstacionBL().ActualizarRecursoRolEstacion(rre);
                    }

                    foreach (SubRecursosRolEstacion srre in listSubRecursosRolEstacion)
                    {
                        new RecursosRolEstacionBL().ActualizarSubRecursosRolEstacion(srre);
                    }

                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. Identificación del registro: " + objRolEstacion.IdRol.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    if (resultadoRolEstacion == -1)
                        LabelMensaje.Text = "Rol ya existe. No se adiciono registro.";
                    else if (resultadoRolEstacion == 0)
                        LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }

        /// <summary>
        /// Each row becomes one collapsed top-level node checked from RecursoRolEstacionActivo. Its
        /// children are built from listSubRecursoRolEstacionModel, each checked from its own flag.
        /// </summary>
        private void PopulateTreeViewControl(List<RolEstacionModel> listRecursos)
        {
            TreeNode tNode = null;
            foreach (RolEstacionModel item in listRecursos)
            {
                tNode = new TreeNode(item.NombreRecurso, item.IdRecurso.ToString());
                if (item.RecursoRolEstacionActivo)
                {
                    tNode.Checked = true;
                }
                else
                {
                    tNode.Checked = false;
                }

                foreach (SubRecursosRolEstacionModel subItem in item.listSubRecursoRolEstacionModel)
                {
                    TreeNode childNode = new TreeNode(subItem.NombreSubRecurso, subItem.IdSubRecurso.ToString());
                    tNode.ChildNodes.Add(childNode);
                    if (subItem.SubRecursoRolEstacionActivo)
                    {
                        childNode.Checked = true;
                    }
                    else
                    {
                        childNode.Checked = false;
                    }
                }
                tNode.Collapse();
                TreeViewRoles.ShowCheckBoxes = TreeNodeTypes.All;
                TreeViewRoles.Nodes.Add(tNode);
            }
        }
        #endregion

        #region Eventos
        /// <summary>
        /// Nodes are matched by Text, not by value or reference, so every top-level node with the
        /// clicked node's name has its children set to the clicked state. Setting Checked in code
        /// raises no new event, so the changes do not cascade further.
        /// </summary>
        protected void TreeViewRoles_TreeNodeCheckChanged(object sender, TreeNodeEventArgs e)
        {
            if (e.Node.Checked)
            {
                foreach (TreeNode node in TreeViewRoles.Nodes)
                {
                    if (node.Text == e.Node.Text)
                    {
                        if (node.ChildNodes.Count > 0)
                        {
                            foreach (TreeNode childN in node.ChildNodes)
                            {
                                childN.Checked = true;
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (TreeNode node in TreeViewRoles.Nodes)
                {
                    if (node.Text == e.Node.Text)
                    {
                        if (node.ChildNodes.Count > 0)
                        {
                            foreach (TreeNode childN in node.ChildNodes)
                            {
                                childN.Checked = false;
                            }
                        }
                    }
                }
            }

            // Checking a child also checks its parent, but not its siblings. Unchecking a child
            // leaves the parent as it was. For example, checking a child named "X" checks every
            // top-level node that has a child named "X".
            if (e.Node.Checked)
            {
                foreach (TreeNode node in TreeViewRoles.Nodes)
                {
                    foreach (var item in node.ChildNodes)
                    {
                        if (((TreeNode)item).Text == e.Node.Text)
                        {
                            node.Checked = true;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
