/*
 * Has an empty load handler, so the page renders only its markup.
 */
using System;
using System.Web.UI;


namespace IOTWebApp
{
    public class MenuMapeoEDS : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
