// Stand-in for the AjaxControlToolkit (not served by any registry): only the members the pages use.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>
    /// Tabs: a row of header links and one div per TabPanel; the link shows its panel and hides the
    /// others in the browser. ActiveTabIndex is the panel shown first.
    /// </summary>
    [ParseChildren(false), PersistChildren(true)]
    public class TabContainer : WebControl
    {
        public TabContainer() : base(HtmlTextWriterTag.Div) { }

        public int ActiveTabIndex { get; set; }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int indice = 0;
            writer.Write("<div class=\"ajax__tab_header\">");
            foreach (Control control in Controls)
            {
                TabPanel panel = control as TabPanel;
                if (panel == null || !panel.Visible) continue;
                writer.Write("<a href=\"#\" class=\"ajax__tab_tab\" style=\"margin-right:1em\" onclick=\"var p=this.parentNode.parentNode.children;for(var i=1;i&lt;p.length;i++){p[i].style.display=(i==" + (indice + 1) + ")?'':'none';}return false;\">");
                writer.WriteEncodedText(panel.HeaderText ?? "");
                writer.Write("</a>");
                indice++;
            }
            writer.Write("</div>");
            indice = 0;
            foreach (Control control in Controls)
            {
                TabPanel panel = control as TabPanel;
                if (panel == null || !panel.Visible) continue;
                panel.Mostrar = indice == ActiveTabIndex;
                panel.RenderControl(writer);
                indice++;
            }
        }
    }
}
