/*
 * Code-behind for a page with no server-side behaviour: its load handler is empty.
 */
namespace IOTWebApp
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Entidades;
    using IOTControl;
    using System.Drawing.Imaging;

    public partial class InicioSoporte : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

    }
}
