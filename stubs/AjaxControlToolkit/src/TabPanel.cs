// Stand-in for the AjaxControlToolkit (not served by any registry): only the members the pages use.
using System;
using System.ComponentModel;
using System.Web.UI;

namespace AjaxControlToolkit
{
    /// <summary>
    /// One tab of a TabContainer. The controls of ContentTemplate become fields of the page
    /// (single-instance template) and are created at Init.
    /// </summary>
    [ParseChildren(true), PersistChildren(false)]
    public class TabPanel : Control, INamingContainer
    {
        public string HeaderText { get; set; }

        internal bool Mostrar = true;

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate ContentTemplate { get; set; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            EnsureChildControls();
        }

        protected override void CreateChildControls()
        {
            if (ContentTemplate != null)
                ContentTemplate.InstantiateIn(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ajax__tab_panel");
            if (!Mostrar)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            RenderChildren(writer);
            writer.RenderEndTag();
        }
    }
}
