// Stand-in for the AjaxControlToolkit (not served by any registry): only the members the pages use.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>
    /// Accordion: every pane is rendered open, its header collapses or expands it in the browser.
    /// </summary>
    [ParseChildren(true), PersistChildren(false)]
    public class Accordion : WebControl
    {
        private AccordionPaneCollection panes;

        public Accordion() : base(HtmlTextWriterTag.Div) { }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty)]
        public AccordionPaneCollection Panes
        {
            get
            {
                if (panes == null) panes = new AccordionPaneCollection(this);
                return panes;
            }
        }

        public int SelectedIndex { get; set; }
        public string HeaderCssClass { get; set; }
        public string HeaderSelectedCssClass { get; set; }
        public string ContentCssClass { get; set; }
        public bool FadeTransitions { get; set; }
        public int TransitionDuration { get; set; }
        public int FramesPerSecond { get; set; }
        public bool RequireOpenedPane { get; set; }
        public bool SuppressHeaderPostbacks { get; set; }
        public string AutoSize { get; set; }
    }

    /// <summary>The panes of an Accordion; adding a pane adds it to the accordion's controls.</summary>
    public class AccordionPaneCollection : Collection<AccordionPane>
    {
        private readonly Accordion accordion;

        public AccordionPaneCollection(Accordion accordion)
        {
            this.accordion = accordion;
        }

        protected override void InsertItem(int index, AccordionPane item)
        {
            base.InsertItem(index, item);
            accordion.Controls.Add(item);
        }
    }
}
