using System.Web.UI.WebControls;

namespace IOTWebApp
{
    /// <summary>
    /// TreeView de los permisos de un rol (InsertarRolEstacion, ActualizarRolEstacion). Mono lanza
    /// TreeNodeCheckChanged desde el propio setter de TreeNode.Checked, asi que el manejador de esas
    /// paginas, que marca hijos y padres, se volvia a llamar sin fin. Como en .NET, los cambios que
    /// hace el manejador no lanzan el evento otra vez.
    /// </summary>
    public class TreeViewPermisos : TreeView
    {
        private bool enEvento;

        protected override void OnTreeNodeCheckChanged(TreeNodeEventArgs e)
        {
            if (enEvento)
                return;
            enEvento = true;
            try
            {
                base.OnTreeNodeCheckChanged(e);
            }
            finally
            {
                enEvento = false;
            }
        }
    }
}
