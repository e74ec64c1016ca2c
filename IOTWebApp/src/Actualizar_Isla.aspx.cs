/*
 * Edits the island whose id is stored in session. On first load, when an island is selected, its
 * current values fill the form. Confirm builds a new Isla from the form plus the station and
 * island ids in session, sends it to IslaBL.ActualizarIsla and shows the outcome from the returned
 * code. Cancel goes back to MapeoIslas.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using IOTControl;
using Entidades;

namespace IOTWebApp
{
    public partial class ActualizarIsla : System.Web.UI.Page
    {
        /// <summary>
        /// Created with each page instance, so both Page_Load and the confirm handler in the same
        /// request use this one instance.
        /// </summary>
        IslaBL islaBL = new IslaBL();
        private SessionSky sessionSky;

        protected void Page_Load(object sender, EventArgs e)
        {
            sessionSky = (SessionSky)Session["SessionSky"];

            // An IdIsla of -1 means no island was chosen, and the form is then left unfilled.
            if ((!this.Page.IsPostBack) && (!sessionSky.IdIsla.Equals(-1)))
            {
                Isla isla = islaBL.TraerIsla(sessionSky.IdIsla);
                // Boolean.ToString yields "True" or "False", so the list items need those values.
                // The same strings are parsed back by Convert.ToBoolean in the confirm handler.
                DropDownListActivo.SelectedValue = isla.activo.ToString();
                TextBoxId.Text = isla.idIsla.ToString();
                TextBoxNumeroIslaLocal.Text = isla.numeroLocal.ToString();
                TextBoxNumeroIslaLocal.Focus();
            }
        }

        protected void LinkButtonCancelar_Click(object sender, EventArgs e)
        {
            Response.Redirect("MapeoIslas.aspx");
        }

        protected void LinkButtonConfirmar_Click(object sender, EventArgs e)
        {
            LinkButtonConfirmar.Enabled = false;
            try
            {
                Isla isla = new Isla();
                isla.activo = Convert.ToBoolean(DropDownListActivo.SelectedValue);
                isla.IdEstacion = Convert.ToInt32(sessionSky.IdEstacion);
                // The island id comes from session, not from TextBoxId, so editing that box has no
                // effect on which record is updated.
                isla.idIsla = Convert.ToInt32(sessionSky.IdIsla);
                // Text that is not an integer makes Convert.ToInt32 throw, and the catch below
                // shows that message instead.
                isla.numeroLocal = Convert.ToInt32(TextBoxNumeroIslaLocal.Text);
                int valor = islaBL.ActualizarIsla(isla);
                // A positive value means updated, -1 means the island number already exists and 0
                // means failure. Other values leave the earlier message text.
                if (valor > 0)
                {
                    LabelMensaje.CssClass = "alert alert-success";
                    LabelMensaje.Text = "Actividad ejecutada exitosamente. ID: " + isla.idIsla.ToString();
                }
                else
                {
                    LabelMensaje.CssClass = "alert alert-danger";
                    if (valor == -1)
                    {
                        LabelMensaje.Text = "Numero de isla ya existe. No se adiciono registro.";
                    }
                    else
                    {
                        if (valor == 0)
                        {
                            LabelMensaje.Text = "Ocurrió un error al ejecutar la actividad. No se actualizo registro.";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LabelMensaje.CssClass = "alert alert-danger";
                LabelMensaje.Text = "Ocurrió el siguiente error: " + ex.Message.ToString();
            }

            LinkButtonConfirmar.Enabled = true;
            LinkButtonConfirmar.Focus();
        }
    }
}
