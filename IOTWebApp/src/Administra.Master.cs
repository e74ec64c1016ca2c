/*
 * Master page code-behind with an empty Page_Load; it adds no behaviour of its own.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace IOTWebApp
{
    public partial class Administra : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
