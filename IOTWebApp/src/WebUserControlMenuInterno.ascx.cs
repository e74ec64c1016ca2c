/*
 * On every load, shows the islero's full name in the internal menu by looking up the id stored in
 * the session's "Islero" entry and joining nombres and apellidos with a space.
 */
using Entidades;
using IOTControl;
using System;

namespace IOTWebApp
{
    public class WebUserControlMenuInterno : System.Web.UI.UserControl
    {
        SessionIslero vlSessionIslero;
        protected System.Web.UI.WebControls.Label LabelIslero;

        protected void Page_Load(object sender, EventArgs e)
        {
            vlSessionIslero = (SessionIslero)Session["Islero"];   
            Entidades.Islero vlIslero = new IsleroBL().traerIslero(vlSessionIslero.idIslero);
            LabelIslero.Text = vlIslero.nombres + " " + vlIslero.apellidos;
        }
      

       
    }
}
