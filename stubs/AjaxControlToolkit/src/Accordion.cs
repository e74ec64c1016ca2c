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
