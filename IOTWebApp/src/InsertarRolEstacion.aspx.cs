/*
 * Builds a new role for the station held in the session, along with a per-resource and
 * per-sub-resource permission set. On first load it fills a two-level checkbox tree: resources are
 * the roots and their sub-resources are the children, and each node's Value holds the numeric id.
 * On confirm it inserts the role first. Then it uses the new role id to insert one row for every
 * root node and every child node, taking Activo from the checkbox state. The check-change handler
 * copies a root's checked state to its children and checks a root when one of its children is
 * checked.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Entidades;
using IOTControl;

namespace IOTWebApp
{
    public partial class InsertarRolEstacion : System.Web.UI.Page
    {
        /// <summary>
        /// Page fields do not survive between requests, so this is read again from Session on every
        /// load. If the session entry is missing, the cast gives null and later member accesses
        /// throw.
        /// </summary>
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            if (!Page.IsPostBack)
            {
                // TreeView checkbox clicks do not post back on their own, so a client-side
                // postBackByObject call is attached to every click on the tree.
                this.TreeViewRoles.Attributes.Add("onclick", "postBackByObject()");
                // The tree is built only on the first request; on postbacks its nodes are restored
                // from view state, and building it again would add a second copy of every node.
                TraerRecursos();
                this.TextBoxNombreRol.Focus();
            }
        }

        /// <summary>
        /// Gets every resource with its sub-resource list and passes it to PopulateTreeViewControl,
        /// which creates the tree nodes.
        /// </summary>
        private void TraerRecursos()
        {
            List<Recursos> recursoResult = new RecursosBL().TraerRecursos();

            List<KeyValuePair<int, string>> lista = new List<KeyValuePair<int, string>>();
            foreach (Recursos item in recursoResult)
            {
                int IdRecurso = item.IdRecurso;
                string NombreRecurso = item.NombreRecurso;
                lista.Add(new KeyValuePair<int, string>(IdRecurso, NombreRecurso));
            }

            PopulateTreeViewControl(recursoResult);
        }

        /// <summary>
        /// Only the name and Activo dropdown are reset; the tree keeps its current checkbox states
        /// for the next entry.
        /// </summary>
        private void LimpiarFormulario()
        {
            this.DropDownListActivo.SelectedValue = "-1";
            this.TextBoxNombreRol.Text = "";
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("RolesEstacion.aspx");
        }

        /// <summary>
        /// The button is disabled while the insert runs and re-enabled at the end on every path,
        /// because the catch block swallows exceptions.
        /// </summary>
        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;

            try
            {
                RolEstacionBL rolEstacionBL = new RolEstacionBL();
                RolEstacion rol = new RolEstacion();
                rol.IdEstacion = sessionSky.IdEstacion;
                rol.NombreRol = this.TextBoxNombreRol.Text;
                // Convert.ToBoolean accepts only "True"/"False" text. Any other selected value
                // throws a FormatException, which the catch below turns into a message.
                rol.Activo = Convert.ToBoolean(this.DropDownListActivo.SelectedValue);
                // The returned id drives the outcome: a positive value is the new role id, 0 means
                // the insert failed and -1 means the name already exists. Any other value leaves
                // the label text unchanged, but it is still styled as an error.
                rol.IdRol = rolEstacionBL.InsertarRolEstacion(rol);
                if (rol.IdRol > 0)
                {
                    List<RecursosRolEstacion> listaRecursos = new List<RecursosRolEstacion>();
                    List<SubRecursosRolEstacion> listaSubRecursos = new List<SubRecursosRolEstacion>();
                    RecursosRolEstacion Recursos;
                    SubRecursosRolEstacion SubRecursos;
                    // Only the two levels that PopulateTreeViewControl builds are walked. Both
                    // branches below produce the same row, so every node is saved whether or not
                    // it is checked; for example, an unchecked node yields a row with Activo
                    // false.
                    foreach (TreeNode node in this.TreeViewRoles.Nodes)
                    {
                        Recursos = new RecursosRolEstacion();
                        if (node.Checked.Equals(true))
                        {
                            Recursos.IdEstacion = sessionSky.IdEstacion;
                            // node.Value is the resource id string set when the tree was built; a
                            // non-numeric value would throw here.
                            Recursos.IdRecurso = Convert.ToInt32(node.Value);
                            Recursos.IdRol = rol.IdRol;
                            Recursos.Activo = Convert.ToBoolean(node.Checked);
                            Recursos.NombreRecurso = node.Text;
                            listaRecursos.Add(Recursos);
                        }
                        else
                        {
                            Recursos.IdEstacion = sessionSky.IdEstacion;
                            Recursos.IdRecurso = Convert.ToInt32(node.Value);
                            Recursos.IdRol = rol.IdRol;
                            Recursos.Activo = Convert.ToBoolean(node.Checked);
                            Recursos.NombreRecurso = node.Text;
                            listaRecursos.Add(Recursos);
                        }
                        foreach (TreeNode nodeChild in node.ChildNodes)
                        {
                            SubRecursos = new SubRecursosRolEstacion();
                            if (nodeChild.Checked.Equals(true))
                            {
                                SubRecursos.IdEstacion = sessionSky.IdEstacion;
                                SubRecursos.IdSubRecurso = Convert.ToInt32(nodeChild.Value);
                                SubRecursos.IdRol = rol.IdRol;
                                SubRecursos.Activo = Convert.ToBoolean(nodeChild.Checked);
                                SubRecursos.NombreSubRecurso = nodeChild.Text;
                                listaSubRecursos.Add(SubRecursos);
                            }
                            else
                            {
                                SubRecursos.IdEstacion = sessionSky.IdEstacion;
                                SubRecursos.IdSubRecurso = Convert.ToInt32(nodeChild.Value);
                                SubRecursos.IdRol = rol.IdRol;
                                SubRecursos.Activo = Convert.ToBoolean(nodeChild.Checked);
                                SubRecursos.NombreSubRecurso = nodeChild.Text;
                                listaSubRecursos.Add(SubRecursos);
                            }
                        }
                    }
                    // Rows are inserted one at a time, and the returned codes are not checked. If
                    // a call throws partway through, the role and the rows already inserted stay
                    // as they are, and the catch only shows the error message.
                    foreach (RecursosRolEstacion recursoResult in listaRecursos)
                    {
                        int respRecursos = new RecursosRolEstacionBL().InsertarRecursoRolEstacion(recursoResult);
                    }
                    foreach (SubRecursosRolEstacion subRecursosResult in listaSubRecursos)
                    {
                        int respSubRecursos = new RecursosRolEstacionBL().InsertarSubRecursoRolEstacion(subRecursosResult);
                    }
                    LimpiarFormulario();
                    this.LabelMensaje.CssClass = "alert alert-success";
                    // On success the message shows the new role id.
                    this.LabelMensaje.Text = "Actividad ejecutada exitosamente. Identificación del registro: " + rol.IdRol;
                }
                else
                {
                    this.LabelMensaje.CssClass = "alert alert-danger";
                    switch (rol.IdRol)
                    {
                        case 0:
                            this.LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se adiciono registro.";
                            break;
                        case -1:
                            this.LabelMensaje.Text = "Nombre Rol ya existe. No se adiciono registro.";
                            break;
                    }
                }
            }
            catch(Exception ex)
            {
                // Any exception from the business layer or from parsing ends up here, and its
                // message is shown to the user.
                this.LabelMensaje.CssClass = "alert alert-danger";
                this.LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }
            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }

        /// <summary>
        /// Creates one root node per resource and one child per sub-resource; text is the name and
        /// value is the id as a string. Each root starts collapsed.
        /// </summary>
        private void PopulateTreeViewControl(List<Recursos> listRecursos)
        {
            TreeNode childNode;
            foreach (Recursos recurso in listRecursos)
            {
                childNode = new TreeNode(recurso.NombreRecurso, recurso.IdRecurso.ToString());
                foreach (SubRecurso subRecurso in recurso.ListaSubRecurso)
                {
                    TreeNode node = new TreeNode(subRecurso.NombreSubRecurso, subRecurso.IdSubRecurso.ToString());
                    childNode.ChildNodes.Add(node);
                }
                childNode.Collapse();
                this.TreeViewRoles.ShowCheckBoxes = TreeNodeTypes.All;
                this.TreeViewRoles.Nodes.Add(childNode);
            }
        }

        /// <summary>
        /// Nodes are matched by their Text, not by object identity, so every root whose name equals
        /// the clicked node's name is affected.
        /// </summary>
        protected void TreeViewRoles_TreeNodeCheckChanged(object sender, TreeNodeEventArgs e)
        {

            // Checking a root checks all of its children, and unchecking it unchecks them all. A
            // clicked child has no matching root name in the usual case, so this block leaves the
            // tree unchanged for it.
            if (e.Node.Checked == true)
            {
                foreach (TreeNode node in TreeViewRoles.Nodes)
                {
                    if (node.Text == e.Node.Text && node.ChildNodes.Count > 0)
                    {
                        foreach (var childNode in node.ChildNodes)
                        {
                            ((TreeNode)childNode).Checked = true;
                        }
                    }
                }
            }
            else
            {
                foreach (TreeNode node in TreeViewRoles.Nodes)
                {
                    if (node.Text == e.Node.Text && node.ChildNodes.Count > 0)
                    {
                        foreach (var childNode in node.ChildNodes)
                        {
                            ((TreeNode)childNode).Checked = false;
                        }
                    }
                }
            }
            // Checking a child also checks its parent root, but unchecking a child leaves the
            // parent checked.
            if(e.Node.Checked == true)
            {
                foreach (TreeNode node in TreeViewRoles.Nodes)
                {
                    foreach (var childNode in node.ChildNodes)
                    {
                        if (((TreeNode)childNode).Text == e.Node.Text)
                        {
                            node.Checked = true;
                        }
                    }
                }
            }
        }
    }
}
