/*
 * Page code-behind with an empty load handler; it adds no server logic.
 */
using System;
using System.Web.UI;

namespace IOTWebApp
{
    public partial class Error : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
