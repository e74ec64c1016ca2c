// Stand-in for the AjaxControlToolkit (not served by any registry): only the members the pages use.
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>
    /// One pane of an Accordion: Header and Content templates (single instance, so their controls
    /// are page fields). The templates are instantiated on first need (EnsureChildControls), as in
    /// the toolkit, which is why pages touch each pane (FindControl) at Init.
    /// </summary>
    [ParseChildren(true), PersistChildren(false)]
    public class AccordionPane : WebControl
    {
        public AccordionPane() : base(HtmlTextWriterTag.Div) { }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate Header { get; set; }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate Content { get; set; }

        private Panel encabezado;
        private Panel contenido;

        protected override void CreateChildControls()
        {
            encabezado = new Panel();
            contenido = new Panel();
            encabezado.Attributes["onclick"] = "var c=this.nextElementSibling;c.style.display=c.style.display=='none'?'':'none';";
            encabezado.Style["cursor"] = "pointer";
            if (Header != null) Header.InstantiateIn(encabezado);
            if (Content != null) Content.InstantiateIn(contenido);
            Controls.Add(encabezado);
            Controls.Add(contenido);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            EnsureChildControls();
            encabezado.RenderControl(writer);
            contenido.RenderControl(writer);
        }
    }
}
