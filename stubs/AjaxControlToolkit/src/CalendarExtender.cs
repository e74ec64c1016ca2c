// Stand-in for the AjaxControlToolkit (not served by any registry): only the members the pages use.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>
    /// Date picker extender. Renders nothing of its own: the target TextBox stays a plain text box
    /// and gets the date format as its placeholder.
    /// </summary>
    public class CalendarExtender : Control
    {
        public string TargetControlID { get; set; }
        public string Format { get; set; } = "d";
        public string PopupButtonID { get; set; }
        public bool Enabled { get; set; } = true;

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            WebControl destino = NamingContainer == null ? null : NamingContainer.FindControl(TargetControlID ?? "") as WebControl;
            if (Enabled && destino != null && destino.Attributes["placeholder"] == null && Format != "d")
                destino.Attributes["placeholder"] = Format;
        }

        protected override void Render(HtmlTextWriter writer)
        {
        }
    }
}
