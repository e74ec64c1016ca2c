using Entidades;
using IOTControl;
using System;
using System.Web.Security;

namespace IOTWebApp
{
    /// <summary>
    /// Ingreso del islero con la cedula y la clave de su registro (Islero): guarda Session["Islero"] y abre
    /// Islas, o DefaultAdmin si el islero es administrador de la estacion.
    /// </summary>
    public partial class IngresoIslero : System.Web.UI.Page
    {
        protected void LinkButtonIngresar_Click(object sender, EventArgs e)
        {
            Islero vlIslero = new IsleroBL().AutenticarIslero(TextBoxCedula.Text.Trim(), TextBoxClave.Text);
            if (vlIslero.idIslero == 0)
            {
                LabelMensaje.Text = "Cédula y/o clave incorrectos.";
                LabelMensaje.Visible = true;
                return;
            }
            Session["Islero"] = new SessionIslero { idIslero = vlIslero.idIslero, idEstacion = vlIslero.idEstacion };
            FormsAuthentication.SetAuthCookie("islero" + vlIslero.idIslero, false);
            Response.Redirect(vlIslero.esAdmin ? "DefaultAdmin.aspx" : "Islas.aspx");
        }
    }
}
