/*
 * A menu page with three link anchors exposed to code. Page_Load does nothing, so the output comes
 * from the markup alone.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace IOTWebApp
{
    public class MenuFacturacion : System.Web.UI.Page
    {
        protected HtmlAnchor FacturasPOS;
        protected HtmlAnchor A1;
        protected HtmlAnchor A2;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
