/*
 * Removes every session entry and sends the browser to Default.aspx, so pages that read session
 * objects find nothing afterwards.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class LogOut : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Session.Clear();
            Response.Redirect("Default.aspx");


        }
    }
}
