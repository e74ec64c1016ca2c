/*
 * Page whose server code only reads the session object and, on the first request, stores the same
 * object back under the same key.
 */
namespace IOTWebApp
{
    using Entidades;
    using System;
    using System.Web.UI.WebControls;

    public partial class Terminales : System.Web.UI.Page
    {
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];
            if (!Page.IsPostBack)
            {
                Session["SessionSky"] = this.sessionSky;
            }
        }
    }
}
