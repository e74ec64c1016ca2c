/*
 * Page whose load handler is empty, so loading it runs no code-behind work.
 */
using Entidades;
using IOTControl;
using System;
using System.Web;

namespace IOTWebApp
{
    public partial class Transacciones : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
