/*
 * Guards each content page that uses this master: with no "Islero" session entry the request is
 * redirected to Default.aspx, which ends the response.
 */
using Entidades;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace IOTWebApp
{
    public partial class Interna : System.Web.UI.MasterPage
    {
        private SessionIslero vlSessionIslero;
        protected void Page_Load(object sender, EventArgs e)
        {
            vlSessionIslero = (SessionIslero)Session["Islero"];
            if (vlSessionIslero == null)
            {
                Response.Redirect("Default.aspx");
            }
        }
    }
}
